/*
 * Moves a GameObject by touch while it is active: the first finger sets its screen position, and a
 * second finger adds depth and sideways offsets or an x rotation, and presses the on-screen
 * Delete, Minus, Plus and Physics textures. State is shared with the LevelBuildGUI on the main
 * camera (PMode, RMode, GridLock, SetCO, SetCR, SetGUIMenu). RActivate starts a drag. When
 * activate turns false, the next Update runs a one-time release step guarded by wactivate: it
 * snaps the object to the PJTran target if PJTrue set one, dims the buttons and removes PJ
 * markers. SetPrefab must run before Start, because Start and Update parse the size digit at the
 * end of original.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelBuildMover : MonoBehaviour
{
    /// <summary>
    /// With touchDown2 starting true, a two-finger touch already held on the first frame does not
    /// count as a fresh press, so TouchDetect leaves touchDown false for it.
    /// </summary>
    public LevelBuildMover()
    {
        touchDown2 = true;
    }
    
    public virtual void Start()
    {
        startrotation = transform.rotation.eulerAngles.x;
        // Each lookup needs a scene GameObject with exactly this name and a GUITexture.
        Delete = GameObject.Find("Delete").guiTexture;
        Minus = GameObject.Find("Minus").guiTexture;
        Plus = GameObject.Find("Plus").guiTexture;
        Physicsb = GameObject.Find("Physics").guiTexture;
        // Strips the trailing size digit, so "Prefabs/Plank2" becomes "Prefabs/Plank" and marks a
        // plank of any size.
        if (original.Substring(0, original.Length - 1) == "Prefabs/Plank")   
            IsPlank = true;
    }
    
    public virtual void Update()
    {
        // Lifting every finger ends the drag, and the release branch below then runs in this same
        // frame.
        if (Input.touchCount < 1) 
            activate = false;
        if (activate) 
        {
            // Every button is dimmed first, and only the ones that apply are raised again below,
            // so an unavailable Minus or Plus stays dim.
            SetAlpha(Minus, 0.2f);
            SetAlpha(Plus, 0.2f);
            SetAlpha(Delete, 0.2f);
            SetAlpha(Physicsb, 0.2f);
            TouchDetect();
            addtempz = 0;
            addtempx = 0;
            // In physics mode the object gets a kinematic rigidbody that can only move in y and z
            // and turn about x, and it moves under LevelObjectsP. The block after this one undoes
            // both when physics mode is off.
            if ((Camera.main.GetComponent<LevelBuildGUI>().PMode == true) && (gameObject.rigidbody == null))
            {
                Rigidbody body;
                body = (Rigidbody) gameObject.AddComponent(typeof(Rigidbody));
                body.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                body.isKinematic = true;
                transform.parent = GameObject.Find("LevelObjectsP").transform;
            }
            if ((!Camera.main.GetComponent<LevelBuildGUI>().PMode) && (gameObject.rigidbody != null))
            {
                UnityEngine.Object.Destroy(rigidbody);
                transform.parent = GameObject.Find("LevelObjects").transform;
            }
            // A plank with exactly one child gets two PJ markers at its ends, half the collider
            // length either side, so a length of 5 gives markers at plus and minus 2.5.
            if (IsPlank && (transform.childCount == 1))
            {
                float halfLength;
                halfLength = transform.GetComponent<BoxCollider>().size.z * 0.5f;
                CreatePJ(halfLength);
                CreatePJ(- halfLength);
            }
            // Marks that the release step still has to run once after the drag ends.
            wactivate = true;
            int size;
            // The last character of the prefab path is the size, for example 3 for
            // "Prefabs/Barrel3". The Minus and Plus checks keep it within 1 to 3.
            size = int.Parse(original.Substring(original.Length - 1, 1));
            if (size > 1)
                SetAlpha(Minus, 1);
            if (size < 3)
                SetAlpha(Plus, 1);
            SetAlpha(Delete, 1);
            SetAlpha(Physicsb, 1);
            // touchDown is true only on the frame the second finger lands. That touch serves as
            // the button hit point and as the anchor for the offsets, and the saved start values
            // make the offsets relative to it.
            if (touchDown)
            {
                SetAlpha(Delete, 1);
                startpoint = Input.GetTouch(1).position;
                startrotation = transform.rotation.eulerAngles.x;
                starttempz = tempz;
                starttempx = tempx;
                if (Delete.HitTest(startpoint))
                {
                    // Destroy takes effect at the end of the frame, so the rest of this Update
                    // still runs on the object.
                    PressButton("Delete");
                    UnityEngine.Object.Destroy(gameObject);
                }
                if (Physicsb.HitTest(startpoint)) 
                    Camera.main.GetComponent<LevelBuildGUI>().PModePressed();
                if (size > 1)
                {
                    SetAlpha(Minus, 1);
                    if (Minus.HitTest(startpoint))
                    {
                        PressButton("Minus");
                        UnityEngine.Object.Destroy(gameObject);
                        // Replaces this object with its smaller neighbour at the same pose, for
                        // example "Prefabs/Plank2" becomes "Prefabs/Plank1". Create activates the
                        // new copy at once.
                        Create(original.Substring(0, original.Length - 1) + (size - 1).ToString());
                    }
                }
                if (size < 3)
                {
                    SetAlpha(Plus, 1);
                    if (Plus.HitTest(startpoint))
                    {
                        PressButton("Plus");
                        UnityEngine.Object.Destroy(gameObject);
                        Create(original.Substring(0, original.Length - 1) + (size + 1).ToString());
                    }
                }
            }
            int direction;
            direction = 1;
            // The drag adjustments apply only while the second finger stays down and its anchor
            // lies more than 10 pixels from the left screen edge. Before any press the anchor is
            // zero, so nothing applies.
            if (touchDown2 && (startpoint.x > 10))
            {
                // Horizontal drag becomes a z offset at 0.05 units per pixel, so 100 px gives 5
                // units.
                addtempz = (Input.GetTouch(1).position.x - startpoint.x)*0.05f;
                if (Camera.main.GetComponent<LevelBuildGUI>().RMode)
                {
                    rotatedist = Mathf.Abs(startpoint.y - Input.GetTouch(1).position.y);
                    // Vertical distance maps linearly to at most 45 degrees, reached at 30% of the
                    // screen height. With a 1000 px screen, a 150 px drag gives 150/300*45 = 22.5
                    // degrees, made negative when the finger moves down.
                    if (rotatedist > 0.3f*Screen.height)
                        rotateamount = 45;
                    else
                        rotateamount = rotatedist/(0.3f*Screen.height)*45;
                    if (startpoint.y > Input.GetTouch(1).position.y)
                        rotateamount =- rotateamount;
                }
                else
                    addtempx = (Input.GetTouch(1).position.y - startpoint.y)*0.05f;
                // Objects whose y angle exceeds 100 degrees, such as 180, get the rotation
                // negated.
                if (gameObject.transform.eulerAngles.y > 100)
                    direction =- 1;
                totalrotation = (rotateamount*direction) + startrotation;
                tempz = starttempz + addtempz;
                tempx = starttempx + addtempx;
                // Keeps the x position within -5 to 5.
                if (tempx < -5)
                    tempx = -5;
                if (tempx > 5)
                    tempx = 5;
            }
            // The object keeps its current distance from the camera along the first touch's ray. y
            // comes from that ray, z comes from the ray plus tempz, and x comes straight from
            // tempx. Each axis is copied, changed and written back because Transform.position
            // returns a copy.
            pos = Input.GetTouch(0).position;
            float distance;
            distance = Vector3.Distance(transform.position, Camera.main.transform.position);
            Vector3 position;
            position = transform.position;
            position.x = tempx;
            transform.position = position;
            position = transform.position;
            position.z = Camera.main.ScreenPointToRay(pos).GetPoint(distance).z + tempz;
            transform.position = position;
            position = transform.position;
            position.y = Camera.main.ScreenPointToRay(pos).GetPoint(distance).y;
            transform.position = position;
            // The x rotation is applied only while the second finger is down in rotate mode.
            if (touchDown2 && Camera.main.GetComponent<LevelBuildGUI>().RMode)
            {
                Vector3 angles;
                angles = transform.eulerAngles;
                angles.x = totalrotation;
                transform.eulerAngles = angles;
            }
            // Grid lock floors each axis to a multiple of 0.5: 1.3 becomes floor(2.6)*0.5 = 1.0,
            // and -0.2 becomes floor(-0.4)*0.5 = -0.5. The angle floors to a multiple of 5, so 23
            // becomes 20.
            if (Camera.main.GetComponent<LevelBuildGUI>().GridLock)
            {
                position = transform.position;
                position.x = Mathf.Floor(transform.position.x*2)*0.5f;
                transform.position = position;
                position = transform.position;
                position.y = Mathf.Floor(transform.position.y*2)*0.5f;
                transform.position = position;
                position = transform.position;
                position.z = Mathf.Floor(transform.position.z*2)*0.5f;
                transform.position = position;
                if (touchDown2 && Camera.main.GetComponent<LevelBuildGUI>().RMode)
                {
                    Vector3 angles;
                    angles = transform.eulerAngles;
                    angles.x = Mathf.Floor(transform.eulerAngles.x*0.2f)*5;
                    transform.eulerAngles = angles;
                }
            }
        }
        else if (wactivate)
        {
            Rigidbody body;
            GameObject child;
            GameObject joint;
            // On release, the final rotation is passed back to the GUI.
            Camera.main.GetComponent<LevelBuildGUI>().SetCR(transform.rotation);
            // A size-3 barrel always ends up under LevelObjectsP, with a kinematic, constrained
            // rigidbody added if it has none.
            if (original == "Prefabs/Barrel3")
            {
                if (gameObject.rigidbody == null)
                {
                    body = (Rigidbody) gameObject.AddComponent(typeof(Rigidbody));
                    body.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                    body.isKinematic = true;
                    transform.parent = GameObject.Find("LevelObjectsP").transform;
                }
                transform.parent = GameObject.Find("LevelObjectsP").transform;
            }
            // Puts two "PJ" markers at the target's collider ends, then finds the closest pair
            // between any child of this object and any child of the target. Pairs 1000 units or
            // more apart are never chosen. The object is then shifted so the two points meet: a
            // child at z 3 and a joint at z 5 moves the object +2 in z.
            if (PJT)
            {
                CreatePJ2(PJTran, PJTran.GetComponent<BoxCollider>().size.z*0.5f);
                CreatePJ2(PJTran, - PJTran.GetComponent<BoxCollider>().size.z*0.5f);
                float closest;
                Vector3 jointPoint;
                closest = 1000;
                jointPoint = new Vector3();
                foreach (Transform childTransform in transform)
                {
                    child = childTransform.gameObject;
                    foreach (Transform jointTransform in PJTran)
                    {
                        joint = jointTransform.gameObject;
                        if ((Vector3.Distance(child.transform.position, joint.transform.position) < closest))
                        {
                            closest = Vector3.Distance(child.transform.position, joint.transform.position);
                            CChild = child.transform.position;
                            jointPoint = joint.transform.position;
                        }
                    }
                }
                transform.position = transform.position - (CChild - jointPoint);
                foreach (Transform marker in PJTran)
                {
                    // Only children whose names start with "PJ" are removed from the target, so
                    // its other children stay.
                    if ((marker.name.Substring(0, 2) == "PJ"))
                    {
                        UnityEngine.Object.Destroy(marker.gameObject);
                    }
                }
            }
            SetAlpha(Minus, 0.2f);
            SetAlpha(Plus, 0.2f);
            SetAlpha(Delete, 0.2f);
            SetAlpha(Physicsb, 0.2f);
            // Clearing this makes the release step run once per activation.
            wactivate = false;
            // Removes this object's own PJ markers, such as those a plank creates during the drag.
            foreach (Transform ownMarker in transform)
            {
                if ((ownMarker.name.Substring(0, 2) == "PJ"))
                {
                    UnityEngine.Object.Destroy(ownMarker.gameObject);
                }
            }
        }
    }
    
    /// <summary>
    /// Color is a struct, so the texture's colour is copied, changed and assigned back.
    /// </summary>
    private static void SetAlpha(GUITexture texture, float alpha)
    {
        Color color;
        color = texture.color;
        color.a = alpha;
        texture.color = color;
    }
    
    public virtual void PressButton(string button)
    {
    }
    
    /// <summary>
    /// Starts a drag: z offset 0 and x at the current position, so the object does not jump.
    /// Physics mode is then set from whether a rigidbody is present, and the GUI receives the
    /// prefab path.
    /// </summary>
    public virtual void RActivate()
    {
        Camera.main.GetComponent<LevelBuildGUI>().PMode = false;
        activate = true;
        tempz = 0;
        tempx = transform.position.x;
        Camera.main.GetComponent<LevelBuildGUI>().SetCO(original);
        if (gameObject.rigidbody != null)
            Camera.main.GetComponent<LevelBuildGUI>().PMode = true;
        Camera.main.GetComponent<LevelBuildGUI>().SetGUIMenu(0);
    }
    
    /// <summary>
    /// Only clears activate, so the next Update runs the release step if a drag was in progress.
    /// </summary>
    public virtual void DActivate()
    {
        activate = false;
    }
    
    public virtual void SetPrefab(string orig)
    {
        original = orig;
    }
    
    public virtual string GetPrefab()
    {
        return original;
    }
    
    /// <summary>
    /// Finger counts of 2, 2, 1 over three frames give: touchDown and touchDown2 true; touchDown
    /// false with touchDown2 still true; then touchUp true and both flags false.
    /// </summary>
    public virtual void TouchDetect()
    {
        if (Input.touchCount != 2)
        {
            touchUp = false;
            if (touchDown2)
                touchUp = true;
            touchDown = false;
            touchDown2 = false;
        }
        if (Input.touchCount == 2)
        {
            if (touchDown)
                touchDown = false;
            if (!(touchDown2))
            {
                touchDown = true;
                touchDown2 = true;
            }
        }
    }
    
    public virtual void Create(string prefab)
    {
        Vector3 position;
        GameObject created;
        position = transform.position;
        // The path is loaded from Resources, and the new instance gets its own mover. SetPrefab
        // runs right after AddComponent, before that mover's Start, so Start sees the path.
        created = (GameObject) UnityEngine.Object.Instantiate(Resources.Load(prefab));
        created.AddComponent("LevelBuildMover");
        created.transform.position = position;
        created.transform.rotation = transform.rotation;
        created.transform.parent = transform.parent;
        created.GetComponent<LevelBuildMover>().SetPrefab(prefab);
        // Through SendMessage, RActivate runs on the new copy, so the drag carries on with it.
        created.SendMessage("RActivate");
        Camera.main.GetComponent<LevelBuildGUI>().SetCO(prefab);
    }
    
    /// <summary>
    /// Places a PJ prefab at this object's pivot, parents it, then shifts it along local z. That is
    /// the same local space as BoxCollider.size, so half the size z reaches the collider's end from
    /// the pivot.
    /// </summary>
    public virtual void CreatePJ(float offset)
    {
        Vector3 position;
        GameObject marker;
        position = transform.position;
        marker = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Prefabs/PJ"), position, transform.rotation);
        marker.transform.parent = transform;
        float localZ;
        Vector3 localPosition;
        localZ = marker.transform.localPosition.z + offset;
        localPosition = marker.transform.localPosition;
        localPosition.z = localZ;
        marker.transform.localPosition = localPosition;
    }
    
    /// <summary>
    /// Builds an empty GameObject instead of a prefab. Naming it "PJ" lets the release step's name
    /// check find and remove it.
    /// </summary>
    public virtual void CreatePJ2(Transform parent, float offset)
    {
        GameObject marker;
        marker = new GameObject();
        marker.transform.position = parent.position;
        marker.transform.parent = parent;
        float localZ;
        Vector3 localPosition;
        localZ = marker.transform.localPosition.z + offset;
        localPosition = marker.transform.localPosition;
        localPosition.z = localZ;
        marker.transform.localPosition = localPosition;
        marker.gameObject.name = "PJ";
    }
    
    /// <summary>
    /// Stores the target that the release step snaps to.
    /// </summary>
    public virtual void PJTrue(Transform target)
    {
        PJT = true;
        PJTran = target;
        Debug.Log(target);
    }
    
    public virtual void PJFalse()
    {
        PJT = false;
    }
    
    /// <summary>
    /// True while the drag is running. Set by RActivate and cleared by DActivate or by lifting
    /// every finger.
    /// </summary>
    public bool activate;
    
    public bool wactivate;
    
    /// <summary>
    /// Prefab resource path ending in a one-digit size from 1 to 3.
    /// </summary>
    public string original;
    
    public Vector3 pos;
    
    public bool touchDown;
    
    public bool touchDown2;
    
    public bool touchUp;
    
    /// <summary>
    /// Screen position of the second finger when it landed. It anchors both the offsets and the
    /// button hit tests.
    /// </summary>
    public Vector2 startpoint;
    
    public float rotatedist;
    
    public float rotateamount;
    
    public float startrotation;
    
    public float totalrotation;
    
    public float addtempz;
    
    /// <summary>
    /// Accumulated z offset added to the ray point on every frame of the drag.
    /// </summary>
    public float tempz;
    
    public float starttempz;
    
    public float addtempx;
    
    /// <summary>
    /// x position of the object, limited to the range -5 to 5 while dragging.
    /// </summary>
    public float tempx;
    
    public float starttempx;
    
    public Color Tcolor;
    
    public GUITexture TTexture;
    
    public GUITexture Minus;
    
    public GUITexture Plus;
    
    public GUITexture Delete;
    
    public GUITexture Physicsb;
    
    public bool IsPlank;
    
    public bool PJT;
    
    public Transform PJTran;
    
    /// <summary>
    /// Position of this object's child in the closest pair found during the last snap.
    /// </summary>
    public Vector3 CChild;
}
