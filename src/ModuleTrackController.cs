/*
 * Keeps a row of pooled track modules ahead of the player and drives the curved-world bend and
 * bias values. Start positions this object near the player and fills the slots over several
 * frames. It then loads the GUI scene additively and hands it the real-time lights. After Init
 * supplies the player and controller, Update advances distance from car speed and recycles the
 * front module once the player is far enough from it. UpdateRoad picks new bend targets, and the
 * Turn coroutine eases the world toward them; the two share canTurn, time and turnTime.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

using Beebyte.Obfuscator;

using VacuumShaders.CurvedWorld;

public class ModuleTrackController : MonoBehaviour {

    public static ModuleTrackController instance;

    /// <summary>
    /// Turn blends from angles toward targetAngles; angles only catches up once a blend completes.
    /// </summary>
    private Vector2 targetAngles = new Vector2();
    private Vector2 angles = new Vector2();

    /// <summary>
    /// canTurn tells UpdateRoad to pick a new bend target and is raised by Init and by Turn when a
    /// blend ends; init marks that Turn has been started.
    /// </summary>
    private bool canTurn = false;
    private bool init = false;
    private float turnTime = 0;

    public Module[] availableModules;

    public GameObject[] modules;
    public Transform player;

    public Transform[] spawnedModules;

    public GameController controller;

    /// <summary>
    /// Spacing along z between consecutive modules, also used to scale the recycle distance.
    /// </summary>
    public float moduleLength;


    public CurvedWorld_Controller worldController;
    public AnimationCurve smoothCurve;
    /// <summary>
    /// Accumulated travel since the last Reset, fed to both bias values.
    /// </summary>
    public float distance;
    public bool initialized;

    /// <summary>
    /// Progress of the current blend, from 0 to just past 1.
    /// </summary>
    private float time = 0;

    public Transform sun;
    public Light[] realTimeLights;

    private IEnumerator Start() {

        instance = this;
        distance = 0;
        // Places this object 10 units behind the player and slightly below ground level.
        Vector3 playerPos = player.position;
        playerPos.y = -0.1f;
        playerPos.z -= 10;
        transform.localPosition = playerPos;

        yield return new WaitForSecondsRealtime(0.4f);
        
        yield return StartCoroutine(SpawnModulesOnStartC());

        angles = Vector2.zero;
        targetAngles = angles;

        // Waits for the additive load, then for the GUI scene to register its initializer, before
        // handing it the lights.
        AsyncOperation op = SceneManager.LoadSceneAsync("IngameGUI", LoadSceneMode.Additive);
        while(!op.isDone) {
            yield return null;
        }

        while (SceneInitializer.instance == null) {
                yield return null;
        }


        SceneInitializer.instance.SetLights(realTimeLights);
    }

    private IEnumerator SpawnModulesOnStartC() {
        // The objects in modules become the pool themselves, with no copies made; each is
        // reparented here and left inactive until SpawnModule places it.
        availableModules = new Module[modules.Length];
        for(int i = 0; i < modules.Length; i++) {
            availableModules[i].module = modules[i];
            availableModules[i].available = true;
            availableModules[i].module.SetActive(true);
            availableModules[i].module.transform.parent = transform;
            availableModules[i].module.SetActive(false);
            yield return null;
        }

        // Fills the slots with no previous module, so slot i lands at z = i × moduleLength.
        for (int i = 0; i < spawnedModules.Length; i++) {
            SpawnModule(i);
            yield return null;
        }
    }

    public void Init(Transform realPlayer, GameController controller) {
        this.controller = controller;
        player = realPlayer;
        canTurn = true;
        initialized = true;
    }

    private void Update() {
        // Nothing moves until Init has run, and everything pauses while the game is stopped.
        if (!initialized) return;
        if (GameController.Instance.GameStop) return;
        MoveModules();
        DestroyModule();
        UpdateRoad();
    }

    private void MoveModules() {
        // At carsSpeed 20 and a 0.02 s frame, distance grows by 0.4.
        distance += controller.carsSpeed * Time.smoothDeltaTime;
        worldController._V_CW_Bias_X = distance;
        worldController._V_CW_Bias_Y = distance;
    }

    public void Reset() {
        // Shifts every slotted module back along z by the travelled distance, then restarts the
        // count at zero.
        Vector3 zVec = new Vector3(0, 0, distance);
        for (int i = 0; i < spawnedModules.Length; i++) {
            spawnedModules[i].transform.position -= zVec;
        }

        distance = 0;
    }

    /// <summary>
    /// Builds the pool from instantiated copies instead, and copies lightmap settings from each
    /// template onto its copy.
    /// </summary>
    private void SpawnModulesOnStart() {
        availableModules = new Module[modules.Length];
        for(int i = 0; i < modules.Length; i++) {
            availableModules[i].module = Instantiate(modules[i]);
            availableModules[i].available = true;
            availableModules[i].module.SetActive(true);
            availableModules[i].module.transform.parent = transform;
            FindRenderers(availableModules[i].module.transform, modules[i].transform);
            availableModules[i].module.SetActive(false);
        }
        
        for(int i = 0; i < spawnedModules.Length; i++) {
            SpawnModule(i);
        }
    }

    /// <summary>
    /// Makes at most Length random picks looking for a free module, then takes the first free one.
    /// Without a previous module, it places the module at index × moduleLength (index 2 with
    /// length 30 gives z 60) and offsets it by half the path width. Otherwise it places it one
    /// moduleLength ahead of previous.
    /// </summary>
    private void SpawnModule(int index, Transform previous = null) {
        int r = 0;
        for (int i = 0; i < availableModules.Length; i++) {
            r = UnityEngine.Random.Range(0, availableModules.Length);
            if (availableModules[r].available) break;
        }
        if (!availableModules[r].available) {
            for (int i = 0; i < availableModules.Length; i++) {
                if (availableModules[i].available) { r = i; break; }
            }
        }

        // Marks the module taken, so later picks skip it until DestroyModule frees it.
        availableModules[r].available = false;
        spawnedModules[index] = availableModules[r].module.transform;

        if(previous == null) {
            availableModules[r].module.transform.localPosition = index * Vector3.forward * moduleLength;
            Vector3 pos = availableModules[r].module.transform.localPosition;
            pos.x += TrackController.instance.GetPathSize() / 2.0f;
            availableModules[r].module.transform.localPosition = pos;
        } else {
            availableModules[r].module.transform.localPosition = previous.localPosition + Vector3.forward * moduleLength;
        }

        availableModules[r].module.SetActive(true);
    }

    /// <summary>
    /// Renderers are matched by list position, so the template's list must be at least as long as
    /// the copy's; null entries in the copy are skipped.
    /// </summary>
    private void FindRenderers(Transform obj, Transform template) {
        ModuleExplorer info = obj.GetComponent<ModuleExplorer>();
        ModuleExplorer tempInfo = template.GetComponent<ModuleExplorer>();

        if(info != null && tempInfo != null) {
            for (int i = 0; i < info.renderersWithoutLS.Count; i++) {
                if (info.renderersWithoutLS[i] != null) {
                    info.renderersWithoutLS[i].lightmapIndex = tempInfo.renderersWithoutLS[i].lightmapIndex;
                    info.renderersWithoutLS[i].lightmapScaleOffset = tempInfo.renderersWithoutLS[i].lightmapScaleOffset;
                }
            }
        }
    }

    /// <summary>
    /// Copies lightmap index and scale-offset position by position over infos; elements must be at
    /// least as long as infos.
    /// </summary>
    private void ApplyRendererInfo(Renderer[] elements, Renderer[] infos, int lightmapOffsetIndex) {
        for (int i = 0; i < infos.Length; i++) {
            Renderer info = infos[i];
            elements[i].lightmapIndex = info.lightmapIndex;
            elements[i].lightmapScaleOffset = info.lightmapScaleOffset;
        }
    }

    /// <summary>
    /// Returns a module to the pool by matching its transform: it is marked free and hidden.
    /// </summary>
    private void DestroyModule(Transform obj) {
        for (int i = 0; i < availableModules.Length; i++) {
            if(availableModules[i].module.transform == obj) {
                availableModules[i].available = true;
                availableModules[i].module.SetActive(false);
            }
        }
    }

    private void DestroyModule() {
        // With moduleLength 30, the front module is recycled once it is more than 60 units from
        // the player.
        if(spawnedModules[0] != null && Vector3.Distance(spawnedModules[0].position, player.position) > 2 * moduleLength) {
            DestroyModule(spawnedModules[0]);
            // Shifts each slot forward by one; the last slot keeps its old entry until SpawnModule
            // overwrites it.
            for (int m = 1; m < spawnedModules.Length; m++) {
                spawnedModules[m - 1] = spawnedModules[m];
            }
            // The front module was freed just above, so at least one pooled module is free here.
            // The previous last module now sits at Length - 2, so the new one goes one length past
            // it. This needs at least two slots.
            SpawnModule(spawnedModules.Length - 1, spawnedModules[spawnedModules.Length - 2]);
        }
    }

    private void UpdateRoad() {
        // Runs once: starts the endless Turn coroutine with an initial duration.
        if (init == false) {
            turnTime = CurvedWorldDataContainer.Instance.InitialTimeRand();
            init = true;
            StartCoroutine("Turn");
        }

        // Each time a blend ends, this picks a fresh duration and target and restarts progress at
        // 0.
        if (canTurn) {
            turnTime = CurvedWorldDataContainer.Instance.RandTime();
            targetAngles = CurvedWorldDataContainer.Instance.RotateTrack();
            canTurn = false;
            time = 0;
        }
    }

    private IEnumerator Turn() {
        while(true) {
            if (GameController.Instance.GameStop)
            {
                yield return null;
                continue;
            }
            // time advances by deltaTime / turnTime; with turnTime 4 and 0.02 s frames it gains
            // 0.005 per frame, so a blend takes about 200 frames.
            if (time <= 1) {
                float val = smoothCurve.Evaluate(time);
                Vector2 worldAngles = Vector2.Lerp(angles, targetAngles, val);
                worldController._V_CW_Bend_X = worldAngles.x;
                worldController._V_CW_Bend_Y = worldAngles.y;
                time += Time.deltaTime / turnTime;
            } else {
                // Once past 1, the target becomes the new start point, and the flag asks
                // UpdateRoad for the next one.
                angles = targetAngles;
                canTurn = true;
            }
            yield return null;
        }
    }
}
