/*
 * Drives the placement preview for a buildable item: each frame it snaps this object to a grid
 * around target, turns it by the slider, tints it with On or Of, and shows or hides the create and
 * cancel buttons by scaling them to one or zero. UpdateObj2 must run first to load the item's
 * mesh, offsets and a trigger BoxCollider. Trigger contacts with CreatorMeshPlace objects or water
 * then decide canbuild. CreateObj moves the real object obj to the preview pose, consumes the item
 * and records the build. CreateObj, CancelCreate and DeleteNonBuildOnject all end by returning to
 * the Fists state and removing that collider.
 */
using UnityEngine;

public class Creator : MonoBehaviour
{
    public AudioSource soundBuild;
    float fbGridSize;//расстояние в клетках (всегда квадратных)
    public ItemType objtype;
    public GameObject obj;
    public Transform plrtr;
    public Transform target;

    public Material On,Of;
    GameController gc;
    /// <summary>
    /// Snapping distance, recomputed in UpdateObj as fbGridSize times k, so with fbGridSize 0.5 and
    /// the default k of 2 the preview lands on whole units.
    /// </summary>
    float gridStep;
    /// <summary>
    /// Degrees per slider step: a slider value of 3 turns the preview to 135 degrees plus
    /// offsetRotation.y.
    /// </summary>
    float angleStep;

    MeshFilter rend;
    MeshRenderer RendMesh;
    UnityEngine.UI.Slider slide;
    public Vector3 offsetPosition;
    public Vector3 offsetRotation;
    public Vector3 offsetScale;
    public ItemType type;
    /// <summary>
    /// Whether the current spot allows building; UpdateObj2 and the trigger callbacks set it, and
    /// canBuild and CreateObj read it.
    /// </summary>
    public bool canbuild;
    Vector3 closerObj;
    public bool findparent;
    public buildMode buildMode;
    /// <summary>
    /// True while the preview touches a CreatorMeshPlace; obj then already sits on that place, and
    /// CreateObj leaves its pose alone.
    /// </summary>
    public bool FloorBuild;
    /// <summary>
    /// False after the downward ray hits a layer-4 collider, and after a build or cancel; the
    /// create button shows only while this and canbuild are both true.
    /// </summary>
    public bool buildNow;
    public LayerMask lms;
    int tmpk;
    private void Awake()
    {
        // Starts hidden at zero scale, together with the create button and the slider, until an
        // item is selected.
        transform.localScale = new Vector3(0, 0, 0);
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        gc.btnCreator.transform.localScale = new Vector3(0, 0, 0);
        gc.Slider.transform.localScale = new Vector3(0, 0, 0);
        fbGridSize = gc.fbGridSize;
        gridStep = fbGridSize * 2;
        angleStep = 45;

        rend = GetComponent<MeshFilter>();
        RendMesh = GetComponent<MeshRenderer>();
        slide = GameController.Instance.Slider.GetComponent<UnityEngine.UI.Slider>();

        objtype = ItemType.Fists;

       
    }

    /// <summary>
    /// Rounds each axis of target.position to the nearest multiple of gridStep, so x 3.4 with a
    /// step of 1 gives 3. Outside OnlyFloorCraft it then drops the preview onto the surface below.
    /// The it parameter is not read.
    /// </summary>
    void UpdateObj(ItemType it,Transform tr,int k = 2)
    {

        gridStep = fbGridSize * k;
        tr.eulerAngles = new Vector3(offsetRotation.x, (slide.value * angleStep) + offsetRotation.y, offsetRotation.z);
        tr.position = new Vector3(Mathf.Round(target.position.x / gridStep) * gridStep, Mathf.Round(target.position.y / gridStep) * gridStep, Mathf.Round(target.position.z / gridStep) * gridStep);


        if(buildMode != buildMode.OnlyFloorCraft)
        { 
            RaycastHit hit;
            // The ray starts at the snapped point; hitting a layer-4 collider rejects the spot and
            // returns before offsetPosition is added.
            if (Physics.Raycast(tr.position + Vector3.up * 0, Vector3.down, out hit))
            {
                if (hit.collider.gameObject.layer == 4)
                {
                    buildNow = false;
                    RendMesh.material = Of;
                    return;
                }
                else { 
                    // Raises the preview by half its bounds height so its bottom rests on the hit
                    // point.
                    tr.localPosition = new Vector3(tr.localPosition.x, hit.point.y + RendMesh.bounds.extents.y, tr.localPosition.z);
                }
            }
            // Added after snapping; CreateObj subtracts it again to get the real object's
            // position.
            tr.position = tr.position + offsetPosition;
        }
        buildNow = true;

    }
    /// <summary>
    /// Shows and enables each CreatorMeshPlace whose meshes include one named like the preview
    /// mesh, allowing for the " Instance" suffix that the copy returned by MeshFilter.mesh carries.
    /// Other places are hidden, and a place with an empty meshes array is left as it was.
    /// </summary>
    public void FindAllFloor()
    {
        CreatorMeshPlace[] tform=FindObjectsOfType<CreatorMeshPlace>();
        for(int i=0;i<tform.Length;i++)
        {
            for (int j = 0; j < tform[i].meshes.Length; j++)
            {
                if (tform[i].meshes[j].name+ " Instance"==rend.mesh.name)
                {
                    tform[i].GetComponent<MeshRenderer>().enabled = true;
                    tform[i].GetComponent<BoxCollider>().enabled = true;
                    // Stops at the first match so a later mismatch cannot hide the place again.
                    break;
                }
                else
                {
                    tform[i].GetComponent<BoxCollider>().enabled = false;
                    tform[i].GetComponent<MeshRenderer>().enabled = false;
                }

            }
        }
    }

    public void canBuild()//визуализация значков на кнопках
    {
        // When buildNow is false, the material set by UpdateObj is kept and only the button is
        // hidden.
        if (buildNow)
        {
            if (canbuild)
            {
                RendMesh.material = On;
                gc.btnCreator.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                RendMesh.material = Of;
                gc.btnCreator.transform.localScale = new Vector3(0, 0, 0);
            }
        }
        else
            gc.btnCreator.transform.localScale = new Vector3(0, 0, 0);
       
    }
    /// <summary>
    /// Loads the item's mesh, scale, rotation and offsets from the given object's
    /// ReferenceOnMeshFilter; the obj field is not assigned here. objtype must already be set,
    /// because the Boat check reads it.
    /// </summary>
    public void UpdateObj2(GameObject obj, buildMode bMode)
    {
        GetComponent<MeshRenderer>().enabled = true;
        buildMode = bMode;
        // The trigger collider drives OnTriggerEnter and OnTriggerExit; each reset method destroys
        // it, so every placement adds a fresh one.
        gameObject.AddComponent<BoxCollider>().isTrigger = true;
        rend.mesh = obj.GetComponent<ReferenceOnMeshFilter>().Mesh.sharedMesh;
        transform.localScale = obj.transform.localScale;
        transform.rotation = obj.transform.rotation;
        offsetPosition = obj.GetComponent<ReferenceOnMeshFilter>().offsetPosition;
        offsetRotation = obj.GetComponent<ReferenceOnMeshFilter>().offsetRotation;
        offsetScale = obj.GetComponent<ReferenceOnMeshFilter>().offsetScale;
        FindAllFloor();
        // The SetOff child stays inactive while placing and is reactivated in CreateObj.
        if (obj.GetComponentInChildren<SetOff>())
            obj.GetComponentInChildren<SetOff>().setObject.SetActive(false);

        // Floor-only items wait for a CreatorMeshPlace contact, and boats wait for water, before
        // canbuild turns true.
        if(buildMode==buildMode.OnlyFloorCraft)
        {
            canbuild = false;
        }
        else
        {
            canbuild = true;
            if (objtype == ItemType.Boat)
                canbuild = false;
        }
    }
   /// <summary>
   /// canBuild runs before UpdateObj, so it reads the buildNow value left by the previous frame.
   /// </summary>
   void Update()
    {

        if (objtype == ItemType.Fists)
        {
            FloorBuild = false;
            gc.btnCreator.transform.localScale = new Vector3(0, 0, 0);
            gc.btnCreatorCancel.transform.localScale = new Vector3(0, 0, 0);
        }
        else
        {
            gc.btnCreator.transform.localScale = new Vector3(1, 1, 1);
            gc.btnCreatorCancel.transform.localScale = new Vector3(1, 1, 1);
        }

        // In floor-only mode the create button stays hidden until a floor place has been touched.
        if(buildMode==buildMode.OnlyFloorCraft&&!FloorBuild)
        gc.btnCreator.transform.localScale = new Vector3(0, 0, 0);

        canBuild();
        UpdateObj(objtype, transform);

    }

    private void OnTriggerEnter(Collider other)
    {
        if(buildMode!=buildMode.None)
        if(other.gameObject.GetComponent<CreatorMeshPlace>())
        {
            canbuild = true;
            FloorBuild = true;
            obj.transform.position = other.gameObject.transform.position;
            obj.transform.rotation = other.gameObject.transform.rotation;
            gc.btnCreator.transform.localScale = new Vector3(1, 1, 1);
            GetComponent<MeshRenderer>().enabled = false;
        }
        if (objtype == ItemType.Boat)
        {
             
            // For a boat, water allows building and any other layer except Player forbids it;
            // Player contacts leave canbuild unchanged.
            if ( other.gameObject.layer == LayerMask.NameToLayer("Water"))
            {
                canbuild = true;
            }
            else if(other.gameObject.layer != LayerMask.NameToLayer("Player"))
            {
                canbuild = false;
            }
           
        }
    }
    private void OnTriggerExit(Collider other)
    {

        if (objtype == ItemType.Boat )
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Water"))
            {
                canbuild = false;
            }
        }

        if (buildMode != buildMode.None)
        {
            // Leaving a floor place parks obj at the origin and shows the preview again.
            if (other.gameObject.GetComponent<CreatorMeshPlace>())
            {
                obj.transform.position = Vector3.zero;
                canbuild = false;
                FloorBuild = false;
                GetComponent<MeshRenderer>().enabled = true;
            }
            // Runs after the branch above, so in Normal mode a non-boat is buildable again after
            // any exit.
            if (buildMode == buildMode.Normal && objtype != ItemType.Boat)
            {
                canbuild = true;
            }
        }
       
        
    }
    public void CreateObj()
    {
        if (!canbuild)
            return;
        // Refuses to build when another layer-8 object tagged Tree lies within 0.1 of the spot obj
        // would take, which is the preview position minus offsetPosition.
        GameObject[] tree = GameObject.FindGameObjectsWithTag("Tree");
        for (int i = 0; i < tree.Length; i++)
        {
            if (tree[i].layer == 8)
            {
                if (tree[i] == obj)
                    continue;
                print(Vector3.Distance(obj.transform.position, tree[i].transform.position) + "  " + (transform.position - offsetPosition) + "  " + tree[i].transform.position);
                if (Vector3.Distance(transform.position - offsetPosition, tree[i].transform.position) < 0.1f)
                    return;
            }
        }

        soundBuild.Play();
        buildNow = false;
        if (obj.GetComponentInChildren<SetOff>())
            obj.GetComponentInChildren<SetOff>().setObject.SetActive(true);

        // Floor builds skip this because OnTriggerEnter already posed obj.
        if (buildMode != buildMode.OnlyFloorCraft&&!FloorBuild)
        {
            obj.transform.rotation = transform.rotation;
            obj.transform.position = transform.position - offsetPosition;
            obj.transform.localScale = transform.localScale;
            // The preview rotation includes offsetRotation, so a boat is turned back by it.
            if (objtype == ItemType.Boat)
                obj.transform.Rotate(-offsetRotation);
        }
        buildMode = buildMode.None;
        transform.localScale = new Vector3(0, 0, 0);
        GameController.Instance.ConsumeItem(objtype);
        // Records the item type with obj's transform after it has been posed.
        GameController.Instance.buildsaver.AddBuild(objtype, obj.transform);
        gc.btnCreator.transform.localScale = new Vector3(0, 0, 0);
        gc.btnCreatorCancel.transform.localScale = new Vector3(0, 0, 0);
        gc.Slider.transform.localScale = new Vector3(0, 0, 0);
        offsetPosition = new Vector3(0, 0, 0);
        offsetRotation = new Vector3(0, 0, 0);
        offsetScale = new Vector3(0, 0, 0);
        objtype = ItemType.Fists;
        rend.mesh = null;
        FindAllFloor();
        canbuild = false;
        Destroy(gameObject.GetComponent<BoxCollider>());
    }
    /// <summary>
    /// Same reset as CreateObj, but it destroys obj and consumes nothing, so the pending object is
    /// discarded.
    /// </summary>
    public void CancelCreate()
    {
        buildMode = buildMode.None;
        buildNow = false;
        transform.localScale = new Vector3(0, 0, 0);
        gc.btnCreator.transform.localScale = new Vector3(0, 0, 0);
        gc.btnCreatorCancel.transform.localScale = new Vector3(0, 0, 0);
        gc.Slider.transform.localScale = new Vector3(0, 0, 0);
        offsetPosition = new Vector3(0, 0, 0);
        offsetRotation = new Vector3(0, 0, 0);
        offsetScale = new Vector3(0, 0, 0);
        Destroy(obj);
        objtype = ItemType.Fists;
        rend.mesh = null;
        FindAllFloor();
        canbuild = false;
        Destroy(gameObject.GetComponent<BoxCollider>());
    }

    /// <summary>
    /// Ends placement. Outside floor-only mode obj is kept; in floor mode it is destroyed only
    /// while the create button is shown.
    /// </summary>
    public void DeleteNonBuildOnject()
    {
        if (buildMode != buildMode.OnlyFloorCraft && !FloorBuild)
        {
            objtype = ItemType.Fists;
        }
        else
        {
            // The button's scale serves as its visibility: 1 when shown, 0 when hidden.
            if (gc.btnCreator.transform.localScale.x>0.01f)
                Destroy(obj); 
            objtype = ItemType.Fists;
        }
        buildMode = buildMode.None;
        buildNow = false;
        transform.localScale = new Vector3(0, 0, 0);
        gc.btnCreator.transform.localScale = new Vector3(0, 0, 0);
        gc.btnCreatorCancel.transform.localScale = new Vector3(0, 0, 0);
        gc.Slider.transform.localScale = new Vector3(0, 0, 0);
        offsetPosition = new Vector3(0, 0, 0);
        offsetRotation = new Vector3(0, 0, 0);
        offsetScale = new Vector3(0, 0, 0);
        rend.mesh = null;
        FindAllFloor();
        canbuild = false;
        Destroy(gameObject.GetComponent<BoxCollider>());
    }
}
