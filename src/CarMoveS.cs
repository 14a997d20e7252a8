/*
 * Runs the player kart in a Unity racing scene. Start, or the static Init, finds the chosen kart
 * by vehicle number, sets its centre of mass and stores gravity checkpoints, spawnpoints and HUD
 * text meshes in static fields that other scripts read. Update applies either downforce or
 * built-in gravity depending on gravity_state, flips that state when the kart comes within 12
 * units of a gravity checkpoint, and handles taps on the pause alert. Trigger contacts with
 * pickups start timed coroutines. Collision contacts with hazards and spirax gates take lives, set
 * MainController.state codes and load the next scene. OnPauseGame and OnResumeGame freeze and
 * restore the chassis rigidbody through shared saved-velocity fields and are meant to be called as
 * a pair.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text.RegularExpressions; 

public class CarMoveS : MonoBehaviour 
{
    /// <summary>
    /// Steercontroltrue clears this for three seconds. Update reads pause-alert taps only while it
    /// is true.
    /// </summary>
    public static bool steeringcontrol = true;   //if it is false...it means that the car is not moving around while busy with alert display
    /// <summary>
    /// Drown and CameraShake set this false while they run and true again when they end. Start
    /// resets it because static fields keep their values across scene loads.
    /// </summary>
    public static bool velocitycontrol = true;   //steering control is for android
    /// <summary>
    /// Update handles pause-alert taps only when this is 0.
    /// </summary>
    private int drivemode;   //0 - android     1 - desktop
    
    /// <summary>
    /// SpeedEffect raises this to oldmaxspeed + 0.15 for seven seconds and then sets it back. For
    /// example, 0.6 becomes 0.75.
    /// </summary>
    public float maxspeed = 0.6f;    //can be accessed by other script(HUD RELATED...and also in CarMoveS)       ok                 
    public static  GameObject chassis;  //the brick of our vehicle
    public static GameObject centremass;   //the position of our centremass
    /// <summary>
    /// Start takes this once from maxspeed. Overlapping boosts each set oldmaxspeed + 0.15, so
    /// boosts do not stack; the first one to finish restores the base.
    /// </summary>
    private float oldmaxspeed;    //in the case we decide to accelerate the speed based on power ups
    private GameObject mineExplosion;   //explosion for mine
    /// <summary>
    /// GravityStorer fills this from the descendants of checkpoints_holder, leaving out the
    /// holder's own transform.
    /// </summary>
    public static Transform[] check_gravity;
    /// <summary>
    /// Holds one zeroed entry per gravity checkpoint, in the same order as check_gravity.
    /// </summary>
    public static int[] gravity_int;    //maybe its not int...but we just need to keep a check of these indices
    public static GameObject gravity_container;

    /// <summary>
    /// Holds the transforms of every object tagged spawnpoints once SpawnPointStorer has run.
    /// </summary>
    public static Transform[] spawnpoints;  
    /// <summary>
    /// Sized from the children of the spawnpoints container rather than from the tagged objects,
    /// and zeroed on each store.
    /// </summary>
    public static int[] spawnpoint_int;
    public static int[] spawnpoint_int_percent;  //percentage covered is not talking about this
    public static GameObject spawnpoint_container;

    /// <summary>
    /// GravityStorer overwrites this with the holder's descendant count. For example, a holder with
    /// 42 children and no deeper descendants gives 42.
    /// </summary>
    public static int total_gravity_checks = 42;  //just for initialization purpose
    /// <summary>
    /// Gates the checkpoint scan in Update. Each hit drops it, and MakeGravity_checkTrue raises it
    /// two seconds later. Without this, one checkpoint would flip gravity again on every frame the
    /// kart stays near it.
    /// </summary>
    public static bool gravity_check = false;   //just for initialization purpose
    /// <summary>
    /// Indexed by VehicleSelection.vehicle_number, so vehicle numbers must lie in 0..6. Start fills
    /// one set of values; Init overwrites them with a higher set and sends the chosen entry to the
    /// kart.
    /// </summary>
    public static float[] steerConstants = new float[7];  //steering constants for different karts
    public static int spawnpoint_count = 0;  //counts the passing of each spawnpoint
    /// <summary>
    /// SpawnPointStorer replaces this with the child count of the spawnpoints container.
    /// </summary>
    public static int total_spawnpoint_checks = 3;  //spawnpoint

    public float torque;    //can be accessed by other script(HUD RELATED...and also in CarMoveS)
    public float brake;    //can be accessed by other script(HUD RELATED...and also in CarMoveS)
    public float downforce;     //can be accessed by other script(HUD RELATED...and also in CarMoveS)
    /// <summary>
    /// SteerConstantSet assigns this when Init sends the kart its steering constant.
    /// </summary>
    public float turnangle;    //can be accessed by other script(HUD RELATED...and also in CarMoveS)
    
    
    
    public static GameObject[] wrongwaychecks;  //collider tags for wrongway
    /// <summary>
    /// Holds one flag per wrongwaychecks object. Update sets a flag to 1 on the first approach
    /// within 12 units, so each check toggles DirectionTest3.entry only once per scene.
    /// </summary>
    public static int[] wrongwaychecksint;

    /// <summary>
    /// OnPauseGame writes these and OnResumeGame re-applies them as a velocity change. Both methods
    /// are static, so any script can pause the kart.
    /// </summary>
    public static Vector3 savedVelocity;
    public static Vector3 savedAngularVelocity;

    /// <summary>
    /// OnCollisionEnter takes this snapshot at a crash and uses it to push back against the kart's
    /// own motion.
    /// </summary>
    public static Vector3 savedVelocitydummy;
    public static Vector3 savedAngularVelocitydummy;

    public static Texture2D original_kart;
    public static Texture2D original_rat;
    public static Texture2D armor_kart;
    public static Texture2D armor_rat;

    /// <summary>
    /// In state 0, Update turns off built-in gravity and pulls the chassis along -centremass.up by
    /// downforce each frame. In state 1 it turns built-in gravity back on.
    /// </summary>
    public static int gravity_state = 0;   //0 - world     1 - local
    /// <summary>
    /// OnPauseGame increments this only when the chassis was physically simulated, and OnResumeGame
    /// only when it was kinematic. A paired pause and resume therefore adds 2.
    /// </summary>
    public static int pausecount = 0;  //pausecount is included in pause_mode count. HUD textures related
    /// <summary>
    /// CameraShake sets this for one second after a crash. While it is true, Update skips gravity,
    /// checkpoint and input handling and only adds distance.
    /// </summary>
    public static bool pause = false;   

    public static TextMesh distance_hud;   //game distance hud  (maybe for game over too []model distance)     ok
    public static TextMesh life_hud;    //how many lives we have
    public static TextMesh cheese_hud;  //how many cheeses we have
    public static TextMesh cheeserequired_hud;    //how many cheeses required for entry this scene
    public static TextMesh routes_hud;    //hud of how many routes are left before entrance door opens
    private GameObject left_hud;
    private GameObject right_hud;
    
    public static Texture pauseimage;  //pause button
    public static Texture restartimage;

    /// <summary>
    /// Start sets this true. Update reads pause-alert taps only while both this and steeringcontrol
    /// are true.
    /// </summary>
    private bool android_check;   //alert_displays
    /// <summary>
    /// Update casts a ray from the pointer position through this HUD camera to pick the pause-alert
    /// buttons.
    /// </summary>
    private Camera hudcam;
    private Ray r;
    private RaycastHit hitinfo;

    /// <summary>
    /// OnPauseGame and OnResumeGame flip this. The pause button in OnGUI reads it to choose which
    /// of the two to call.
    /// </summary>
    public static bool pausecheck_bool = false;   //check for pause active

    /// <summary>
    /// Start collects these once by tag. ArmorEffect turns them all into triggers for the armor
    /// time and then restores them.
    /// </summary>
    private GameObject[] obstacles;   //for obstacle reposition

    /// <summary>
    /// Runs once per scene for the kart carrying this script. It resets static state, prepares rat
    /// obstacles, finds HUD objects by name and fills the checkpoint arrays. GameObject.Find
    /// returns null for a missing name, so the member access that follows would throw.
    /// </summary>
    void Start ()
    {
        // Steering values for vehicle numbers 0..6. Init replaces them with its own set.
        steerConstants[0] = 0.5f;
        steerConstants[1] = 0.5f;
        steerConstants[2] = 0.6f;
        steerConstants[3] = 0.7f;
        steerConstants[4] = 0.8f;
        steerConstants[5] = 0.9f;
        steerConstants[6] = 1f;


        // Static flags keep their values across scene loads, so they are reset here for the new
        // scene.
        pausecheck_bool = false;
        velocitycontrol = true;
        
        obstacles = GameObject.FindGameObjectsWithTag("obstacle");
        // Vehicle numbers 4 and up are rats. For them, brick and wood obstacles become triggers,
        // so OnTriggerEnter explodes them instead of OnCollisionEnter treating them as a crash.
        if(VehicleSelection.vehicle_number >= 4)   //disable obstacle collider in the case of rat
        {
            for(int i=0;i<obstacles.Length;i++)
            {
                if( obstacles[i].name=="brickObstacle" || obstacles[i].name=="woodObstacle")  //stair obstacle no need
                {
                    obstacles[i].collider.isTrigger = true;
                }
            }
        }
        mineExplosion = GameObject.Find("mineExplosion");

        oldmaxspeed = maxspeed;

        // Each flag starts at 0 so that every check can toggle DirectionTest3.entry once.
        wrongwaychecks = GameObject.FindGameObjectsWithTag("wrongwaychecks");
        wrongwaychecksint = new int[wrongwaychecks.Length];
        for (int t = 0; t < wrongwaychecks.Length; t++)
        {
            wrongwaychecksint[t] = 0;
        }
        left_hud = GameObject.Find("left_hud");   //alert_display stuffs
        right_hud = GameObject.Find("right_hud");
        hudcam = GameObject.Find("HudCam").camera;
        android_check = true;
        // The kart object name is built from the vehicle number. For example, number 2 looks up
        // KartParentSmall2.
        chassis = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number);   //chassis position

        // centremass is the chassis itself. centerOfMass takes a point in the rigidbody's local
        // space, and here it receives the chassis position relative to its parent.
        centremass = chassis;  // position of centremass
        chassis.rigidbody.centerOfMass = centremass.transform.localPosition; // Setting the centre of mass

        // Gravity scanning stays off unless the scene has a checkpoints_holder; GravityStorer
        // turns it on.
        gravity_check = false;

        if(GameObject.Find("checkpoints_holder")!=null)
        {
            GravityStorer();
        }

        // This call has no condition, so the scene needs an object named spawnpoints.
        SpawnPointStorer();

        distance_hud = GameObject.Find("distance_hud").GetComponent<TextMesh>();    //distance
        life_hud = GameObject.Find("life_hud").GetComponent<TextMesh>();    //life
        cheese_hud = GameObject.Find("cheese_hud").GetComponent<TextMesh>();    //cheese
        cheeserequired_hud = GameObject.Find("cheeserequired_hud").GetComponent<TextMesh>();    //cheese required
        routes_hud = GameObject.Find("routes_hud").GetComponent<TextMesh>();    //online route

        // The HUD starts from the PlayerProperties counters. OnTriggerEnter rewrites these texts
        // when the counters change.
        life_hud.text = "Life " + PlayerProperties.number_of_lives;
        cheese_hud.text = "" + PlayerProperties.cheesecount_per_sublevel;

        // Resources.Load finds these textures by name in a Resources folder. OnGUI draws them as
        // buttons.
        pauseimage = (Texture)Resources.Load("pause");
        restartimage = (Texture)Resources.Load("restart");
    }

    /// <summary>
    /// Counts the children of the spawnpoints container to size the per-spawnpoint int arrays. It
    /// then rebuilds spawnpoints from the tagged objects and hides the two door halves under each
    /// one. Every tagged object needs children named anim_door2_l and anim_door2_r; otherwise
    /// FindChild returns null and .gameObject throws.
    /// </summary>
    public static void SpawnPointStorer()
    {
        spawnpoint_container = GameObject.Find("spawnpoints");  //pass spawnpoints here
        // GetComponentsInChildren puts the container's own Transform at index 0, hence the minus
        // one and the i + 1 shift. For example, a container with 3 children yields 4 transforms
        // and 3 checks.
        Transform[] temp = spawnpoint_container.GetComponentsInChildren<Transform>();
        total_spawnpoint_checks = temp.Length - 1;
        Transform[] temp2 = new Transform[total_spawnpoint_checks];
        spawnpoint_int = new int[temp2.Length];
        spawnpoint_int_percent = new int[temp2.Length];

        for (int i = 0; i < temp.Length - 1; i++)
        {
            temp2[i] = temp[i + 1];
            spawnpoint_int[i] = 0;
            spawnpoint_int_percent[i] = 0;
        }
        spawnpoints = temp2;
        
        // The tagged objects take the place of the child list built above as the spawnpoints
        // array.
        GameObject[] temp3 = GameObject.FindGameObjectsWithTag("spawnpoints");
        spawnpoints = new Transform[temp3.Length];
        for (int i = 0; i < temp3.Length; i++)
        {
            spawnpoints[i] = temp3[i].transform;
        }

        // Both door halves start hidden. DoorClose animates a different child, named door, on the
        // spirax object.
        for(int i=0;i<spawnpoints.Length;i++)
        {
            GameObject door = spawnpoints[i].transform.FindChild("anim_door2_l").gameObject;
            GameObject door2 = spawnpoints[i].transform.FindChild("anim_door2_r").gameObject;
            door.SetActive(false);
            door2.SetActive(false);
        }
    }

    /// <summary>
    /// Follows the same pattern as SpawnPointStorer: it drops the holder's own transform at index 0
    /// and keeps the descendants as checkpoints. It also raises gravity_check so Update starts
    /// scanning straight away.
    /// </summary>
    public static void GravityStorer()
    {
        gravity_check = true;
        gravity_container = GameObject.Find("checkpoints_holder");  //pass checkpoints here
        Transform[] temp = gravity_container.GetComponentsInChildren<Transform>();
        total_gravity_checks = temp.Length - 1;
        Transform[] temp2 = new Transform[total_gravity_checks];
        gravity_int = new int[temp2.Length];

        for(int i=0;i<temp.Length-1;i++)
        {
            temp2[i] = temp[i + 1];
            gravity_int[i] = 0;
        }
        check_gravity = temp2;
    }

    /// <summary>
    /// A static setup other scripts can call without an instance. It installs a steering set, sends
    /// the chosen entry to the kart through SendMessage, and repeats part of Start's lookups. It
    /// skips the obstacles, wrong-way checks, routes_hud, the HUD camera and the restart image.
    /// </summary>
    public static void Init()
    {
        steerConstants[0] = 0.8f;
        steerConstants[1] = 0.85f;
        steerConstants[2] = 0.9f;
        steerConstants[3] = 0.95f;
        steerConstants[4] = 0.95f;
        steerConstants[5] = 1f;
        steerConstants[6] = 1f;
        chassis = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number);   //chassis position
        // SendMessage reaches SteerConstantSet on the kart's scripts. For example, vehicle 2 sends
        // 0.9 into turnangle.
        chassis.SendMessage("SteerConstantSet", steerConstants[VehicleSelection.vehicle_number]);

        centremass = chassis;//position of centremass
        chassis.rigidbody.centerOfMass = centremass.transform.localPosition; // Setting the centre of mass

        gravity_check = false;

        if(GameObject.Find("checkpoints_holder")!=null)
        {
            GravityStorer();
        }

        SpawnPointStorer();

        distance_hud = GameObject.Find("distance_hud").GetComponent<TextMesh>();    //distance
        life_hud = GameObject.Find("life_hud").GetComponent<TextMesh>();    //life
        cheese_hud = GameObject.Find("cheese_hud").GetComponent<TextMesh>();    //cheese
        cheeserequired_hud = GameObject.Find("cheeserequired_hud").GetComponent<TextMesh>();    //cheese required

        life_hud.text = "Life " + PlayerProperties.number_of_lives;

        pauseimage = (Texture)Resources.Load("pause");

    }

    /// <summary>
    /// Receives the steering constant that Init sends to the chosen kart and keeps it as the
    /// kart's turn setting.
    /// </summary>
    void SteerConstantSet(float value)
    {
        turnangle = value;
    }

    /// <summary>
    /// Stores the chassis velocities, then makes the rigidbody kinematic so physics stops moving
    /// it. The counter grows only on a change from simulated to kinematic, so repeated pauses add
    /// nothing.
    /// </summary>
    public static void OnPauseGame()
    {
        // The velocities are read first, while the body is still simulated.
        savedVelocity = CarMoveS.chassis.rigidbody.velocity;
        savedAngularVelocity = CarMoveS.chassis.rigidbody.angularVelocity;
        if(CarMoveS.chassis.rigidbody.isKinematic == false)
        {
            CarMoveS.pausecount++;
        }
        CarMoveS.pausecheck_bool = true;
        CarMoveS.chassis.rigidbody.isKinematic = true;
    }

    /// <summary>
    /// Turns physics back on and re-applies the stored velocities. AddForce with VelocityChange
    /// adds savedVelocity straight to the current velocity and ignores mass. For example, a kart
    /// paused at 10 units/s forward resumes with that speed added.
    /// </summary>
    public static void OnResumeGame()
    {
        if(CarMoveS.chassis.rigidbody.isKinematic == true)
        {
            CarMoveS.pausecount++;
        }
        CarMoveS.pausecheck_bool = false;
        CarMoveS.chassis.rigidbody.isKinematic = false;

        CarMoveS.chassis.rigidbody.AddForce(savedVelocity, ForceMode.VelocityChange);
        CarMoveS.chassis.rigidbody.AddTorque(savedAngularVelocity, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Refreshes the distance, cheese-required and route texts on every GUI event. It draws the
    /// pause and restart buttons in the top corners only while MainController.state is 2.
    /// </summary>
    void OnGUI()
    {
        GUI.backgroundColor = Color.clear;

        // The distance is floored to whole metres. For example, 123.8 shows as 123m.
        distance_hud.text = "" + Mathf.Floor(PlayerProperties.distance) + "m";

        cheeserequired_hud.text = "" + PlayerProperties.cheesecount_per_sublevel + "/"+ Specialpointscript.cheesecount_check[MainController.level][MainController.sublevel];
        // Routes done are the static route count minus the routes still listed. For example, 4
        // static and 1 left shows 3/4. Both lists are indexed by level, then sublevel.
        routes_hud.text = "" + (Specialpointscript.special_names_static[MainController.level][MainController.sublevel].Count-Specialpointscript.special_names[MainController.level][MainController.sublevel].Count) + "/" + Specialpointscript.special_names_static[MainController.level][MainController.sublevel].Count;

        if(MainController.state != 0  && MainController.state != 3 && MainController.state != 4 && MainController.state != 5 && MainController.state != 10)
        {
            if(MainController.state == 2)
            {
                // Each button side is one fourteenth of the screen width, for example 70 px on a
                // 980 px wide screen. GUI.Button returns true on the frame of the click.
                if (GUI.Button (new Rect (Screen.width - Screen.width/14, 0 , Screen.width/14, Screen.width/14), pauseimage))
                {
                    // The same button toggles: it pauses when the game is not paused, and
                    // otherwise hides the alert and resumes.
                    if(pausecheck_bool == false)
                    {
                        MainController.pause_alert.SetActive(true);
                        OnPauseGame();
                    }
                    else
                    {
                        MainController.pause_alert.SetActive(false);
                        OnResumeGame();
                    }
                }

                if (GUI.Button (new Rect (0, 0, Screen.width/14, Screen.width/14), restartimage))
                {
                     // Restart only sets the state. Because state 10 is excluded above, both
                     // buttons disappear on the next GUI pass.
                     MainController.state = 10;  
                }
            }
        }
    }

    /// <summary>
    /// The cool-down for checkpoint scanning, started after each hit. If several runs overlap, each
    /// one sets the flag true when it ends.
    /// </summary>
    IEnumerator MakeGravity_checkTrue()
    {
        yield return new WaitForSeconds(2f);
        gravity_check = true;
    }

    /// <summary>
    /// Each frame, this adds distance. Unless pause is set, it also applies the gravity mode, scans
    /// gravity and wrong-way checks by distance to the chassis, and handles pause-alert taps.
    /// </summary>
    void Update()   
    {
        // Distance is accumulated once per frame; at 30 units/s over 0.02 s it adds
        // 30*0.02*10/30 = 0.2 m.
        PlayerProperties.distance += (chassis.rigidbody.velocity.magnitude * Time.deltaTime * 10f / 30f);
        if (pause == false)
        {
            if (gravity_state == 0)
            {
                // With built-in gravity off, the only pull is downforce along the centremass's
                // local down. The pull follows the kart's orientation, so on a wall the kart is
                // pressed into the wall.
                rigidbody.useGravity = false;
                rigidbody.AddForce(-centremass.transform.up * downforce);    //world
            }
            else if (gravity_state == 1)
            {
                rigidbody.useGravity = true;  //local
            }

            if(gravity_check == true)
            {
                // The loop stops as soon as a checkpoint within 12 units clears gravity_check, so
                // each cool-down allows at most one flip.
                for(int i=0;i<check_gravity.Length && gravity_check;i++)
                {

                    if(Vector3.Distance(chassis.transform.position, check_gravity[i].position) < 12f)
                    {
                        gravity_check = false;
                        StartCoroutine(MakeGravity_checkTrue());
                        // Each of the four names flips gravity_state between 0 and 1 in the same
                        // way. A checkpoint with any other name changes nothing, but it has
                        // already started the cool-down.
                        if(check_gravity[i].name == "local_down")
                        {
                            if(gravity_state == 1)
                            {
                                gravity_state = 0;
                            }
                            else if(gravity_state == 0)
                            {
                                gravity_state = 1;
                            }
                        }
                        else if(check_gravity[i].name == "world_down")
                        {
                            if(gravity_state == 1)
                            {
                                gravity_state = 0;
                            }
                            else if(gravity_state == 0)
                            {
                                gravity_state = 1;
                            }
                        }
                        else if(check_gravity[i].name == "spiral_down")
                        {
                            if(gravity_state == 1)
                            {
                                gravity_state = 0;
                            }
                            else if(gravity_state == 0)
                            {
                                gravity_state = 1;
                            }
                        }
                        else if(check_gravity[i].name == "funnel_down")
                        {
                            if(gravity_state == 1)
                            {
                                gravity_state = 0;
                            }
                            else if(gravity_state == 0)
                            {
                                gravity_state = 1;
                            }
                        }
                    }
                }
            }

            for(int i=0; i < wrongwaychecks.Length; i++)
            {
                // Uses the same 12-unit radius as the gravity scan. A check already flagged 1 is
                // skipped, so passing a check toggles entry once. For example, entry goes from 0
                // to 1 at the first check and back to 0 at the next.
                if(Vector3.Distance(chassis.transform.position, wrongwaychecks[i].transform.position) < 12f && wrongwaychecksint[i] == 0)
                {
                    if(DirectionTest3.entry == 0)
                    {
                        wrongwaychecksint[i] = 1;
                        DirectionTest3.entry = 1;
                    }
                    else if(DirectionTest3.entry == 1)
                    {
                        wrongwaychecksint[i] = 1;
                        DirectionTest3.entry = 0;
                    }
                }
            }
            float forwardvel = rigidbody.velocity.magnitude;
            //steering control stuffs
            if(steeringcontrol == true)
            {
                if(drivemode == 0)//android type
                {
                    if(android_check == true)  //implying that game is started.....android stuffs are embedded here
                    {
                         // The ray is built each frame from the pointer position on the HUD
                         // camera, but it is tested only on the frame the button is released.
                         r = hudcam.ScreenPointToRay(Input.mousePosition);

                        if (Input.GetMouseButtonUp(0))
                        {
                            if (Physics.Raycast(r, out hitinfo))
                            {
                                // ok_pause_alert resumes just as the pause button does, while
                                // home_pause_alert loads build index 0.
                                if(hitinfo.collider.name == "ok_pause_alert")
                                {
                                     MainController.pause_alert.SetActive(false);
                                     OnResumeGame();
                                }

                                else if(hitinfo.collider.name == "home_pause_alert")
                                {
                                    Application.LoadLevel(0);
                                }
                            }
                        }
                    }
                }

                else if(drivemode == 1)//desktop mode
                {

                }
            }
        }
    }

    /// <summary>
    /// Matches pickups by substring of the object name through Regex.IsMatch, so an object named
    /// chheese_03 counts as cheese. A pickup works only while its renderer is enabled. Hiding the
    /// renderers, or disabling the collider for cheese, marks it as taken, so a second contact does
    /// nothing.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        if(VehicleSelection.vehicle_number >= 4)   //destroy some obstacles if it is rat   
        {
            // For rats, these obstacles blow apart and the exploded object gets a
            // RepositionObstacle component.
            if(coll.gameObject.name=="brickObstacle" || coll.gameObject.name=="woodObstacle" || coll.gameObject.name=="rockObstacle" || coll.gameObject.name=="stairObstacle")
            {
                coll.gameObject.GetComponent<MeshExploder>().Explode();
                coll.gameObject.AddComponent<RepositionObstacle>();
            }
        }

        if (Regex.IsMatch(coll.gameObject.name, @"arrmor") && coll.gameObject.renderer.enabled == true)
        {
            // Two coroutines run side by side: ArmorEffect handles the obstacles and the kart
            // colours, and ArmorParticle shows the effect at the pickup.
            StartCoroutine(ArmorEffect());
            StartCoroutine(ArmorParticle(coll.transform.position));

            MeshRenderer[] renderers;
		    renderers=coll.GetComponentsInChildren<MeshRenderer>();

		    for(int i=0;i<renderers.Length;i++)
		    {
		        renderers[i].enabled=false;
		    }
        }

        if (Regex.IsMatch(coll.gameObject.name, @"booost") &&  coll.gameObject.renderer.enabled == true)
        {
            SoundScript.soundObject.audio.PlayOneShot(SoundScript.boost);
            // SpeedEffect raises maxspeed for seven seconds while BoostParticle shows the effect
            // at the pickup.
            StartCoroutine(SpeedEffect());
            StartCoroutine(BoostParticle(coll.transform.position));

            MeshRenderer[] renderers;
		    renderers=coll.GetComponentsInChildren<MeshRenderer>();

		    for(int i=0;i<renderers.Length;i++)
		    {
		        renderers[i].enabled=false;
		    }
        }
        
        if (Regex.IsMatch(coll.gameObject.name, @"BrokenKey"))
        {
            Destroy(coll.gameObject);
        }

        if (Regex.IsMatch(coll.gameObject.name, @"chheese") &&  coll.gameObject.renderer.enabled == true)
        {
            SoundScript.soundObject.audio.PlayOneShot(SoundScript.crunch);
            // Adds cheese_multiplier to both the lifetime count and the per-sublevel count. For
            // example, with multiplier 2 and 5 collected, the HUD shows 7. The total is saved to
            // PlayerPrefs immediately.
            PlayerProperties.cheesecount_total += PlayerProperties.cheese_multiplier;  //cheese multiplier
            PlayerProperties.cheesecount_per_sublevel += PlayerProperties.cheese_multiplier;  //cheese multiplier
            cheese_hud.text = "" + PlayerProperties.cheesecount_per_sublevel;

            PlayerPrefs.SetInt("cheese_total",PlayerProperties.cheesecount_total);
            StartCoroutine(CheeseParticle(coll.transform.position));
            // The cheese stays visible here; the disabled collider is what prevents a second
            // pickup.
            coll.gameObject.collider.enabled = false;
            coll.gameObject.AddComponent<MakeSmall>();
        }

        if (Regex.IsMatch(coll.gameObject.name, @"heeart") &&  coll.gameObject.renderer.enabled == true)
        {
            // Nothing here caps the number of lives.
            PlayerProperties.number_of_lives++;
            life_hud.text = "Life " + PlayerProperties.number_of_lives;
            StartCoroutine(HeartParticle(coll.transform.position));

            MeshRenderer[] renderers;
            renderers = coll.GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled = false;
            }
        }

        // The match is case-sensitive: BrokenKey is destroyed above without counting, while any
        // name containing a lowercase key adds one.
        if (Regex.IsMatch(coll.gameObject.name, @"key"))
        {
            PlayerProperties.keys_taken++;
            Destroy(coll.gameObject);
        }
        // Timer pickups are only hidden here; this method changes no counter for them.
        if (Regex.IsMatch(coll.gameObject.name, @"tiimer") &&  coll.gameObject.renderer.enabled == true)
        {
            MeshRenderer[] renderers;
            renderers = coll.GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled = false;
            }
        }

    }

    /// <summary>
    /// Borrows the first inactive effect from MainController's pool, moves it to the pickup for one
    /// second, then hides it and returns it to its old position. If every effect is active, nothing
    /// is shown.
    /// </summary>
    IEnumerator CheeseParticle(Vector3 newpos)
    {
        GameObject effect = null;
        for(int i=0;i<MainController.cheese_particle.Length;i++)
        {
           if(MainController.cheese_particle[i].activeInHierarchy == false)
           {
                effect = MainController.cheese_particle[i];
                effect.SetActive(true);
                Vector3 oldpos = effect.transform.position;
                effect.transform.position = newpos;
                yield return new WaitForSeconds(1f);
                effect.SetActive(false);
                effect.transform.position = oldpos;
                // Ends the search once one effect has been used.
                break;
           }
        }
        yield return null;
    }

    /// <summary>
    /// Follows the same pooled pattern as CheeseParticle, using MainController.armor_particle.
    /// </summary>
    IEnumerator ArmorParticle(Vector3 newpos)
    {
        GameObject effect = null;
        for(int i=0;i<MainController.armor_particle.Length;i++)
        {
           if(MainController.armor_particle[i].activeInHierarchy == false)
           {
                effect = MainController.armor_particle[i];
                effect.SetActive(true);
                Vector3 oldpos = effect.transform.position;
                effect.transform.position = newpos;
                yield return new WaitForSeconds(1f);
                effect.SetActive(false);
                effect.transform.position = oldpos;
                break;
           }
        }
        yield return null;
    }

    /// <summary>
    /// Follows the same pooled pattern as CheeseParticle, using MainController.boost_particle.
    /// </summary>
    IEnumerator BoostParticle(Vector3 newpos)
    {
        GameObject effect = null;
        for(int i=0;i<MainController.boost_particle.Length;i++)
        {
           if(MainController.boost_particle[i].activeInHierarchy == false)
           {
                effect = MainController.boost_particle[i];
                effect.SetActive(true);
                Vector3 oldpos = effect.transform.position;
                effect.transform.position = newpos;
                yield return new WaitForSeconds(1f);
                effect.SetActive(false);
                effect.transform.position = oldpos;
                break;
           }
        }
        yield return null;
    }

    /// <summary>
    /// Follows the same pooled pattern as CheeseParticle, using MainController.heart_particle.
    /// </summary>
    IEnumerator HeartParticle(Vector3 newpos)
    {
        GameObject effect = null;
        for(int i=0;i<MainController.heart_particle.Length;i++)
        {
           if(MainController.heart_particle[i].activeInHierarchy == false)
           {
                effect = MainController.heart_particle[i];
                effect.SetActive(true);
                Vector3 oldpos = effect.transform.position;
                effect.transform.position = newpos;
                yield return new WaitForSeconds(1f);
                effect.SetActive(false);
                effect.transform.position = oldpos;
                break;
           }
        }
        yield return null;
    }

    /// <summary>
    /// Hazard hits count only while MainController.state is below 3 and gameover is 0. Setting
    /// gameover to 1 blocks further hits until other code clears it. Gates whose names contain
    /// spirax advance routes or load the next scene, and water or hollow objects start Drown;
    /// neither of these depends on the state check.
    /// </summary>
    void OnCollisionEnter(Collision coll)
    {
        if (MainController.state < 3)
        {
            // These are exact name matches, unlike the substring matches in OnTriggerEnter. The
            // door halves count as hazards too.
            if (coll.gameObject.name == "trap" || coll.gameObject.name == "coll_wall" || coll.gameObject.name == "Obstacle" || coll.gameObject.name == "ironObstacle" || coll.gameObject.name == "animatedObstacle" || coll.gameObject.name == "brickObstacle" || coll.gameObject.name == "woodObstacle" || coll.gameObject.name == "rockObstacle" || coll.gameObject.name == "stairObstacle" || coll.gameObject.name == "anim_door2_l" || coll.gameObject.name == "anim_door2_r")
            {
                if (MainController.gameover == 0)
                {
                    // Sounds play only when music is on, and the death sound follows the impact
                    // sound.
                    if (MainController.ismusic == true)
                    {
                        if (coll.gameObject.name == "ironObstacle")
                        {
                            SoundScript.soundObject.audio.PlayOneShot(SoundScript.metal);
                        }
                        else if (coll.gameObject.name == "woodObstacle")
                        {
                            SoundScript.soundObject.audio.PlayOneShot(SoundScript.wood);
                        }
                        else if (coll.gameObject.name == "stairObstacle")
                        {
                            SoundScript.soundObject.audio.PlayOneShot(SoundScript.stair);
                        }
                        else if (coll.gameObject.name == "coll_wall")
                        {
                            SoundScript.soundObject.audio.PlayOneShot(SoundScript.wall);
                        }
                        else if (coll.gameObject.name == "rockObstacle" || coll.gameObject.name == "brickObstacle")
                        {
                            SoundScript.soundObject.audio.PlayOneShot(SoundScript.brick);
                        }
                        else if (coll.gameObject.name == "animatedObstacle")
                        {

                            if (coll.gameObject.GetComponent<Crusher>() != null)
                            {
                                SoundScript.soundObject.audio.PlayOneShot(SoundScript.wood);
                            }
                            else if (coll.gameObject.GetComponent<HotLine>() != null)
                            {
                                SoundScript.soundObject.audio.PlayOneShot(SoundScript.wood);
                            }
                            else if (coll.gameObject.GetComponent<Axe>() != null || coll.gameObject.GetComponent<SelfRotate>() != null)
                            {
                                SoundScript.soundObject.audio.PlayOneShot(SoundScript.metal);
                            }
                        }
                        if (coll.gameObject.name == "Obstacle")
                        {
                            SoundScript.soundObject.audio.PlayOneShot(SoundScript.metal);
                        }
                        if (MainController.ismusic == true)
                        {
                            SoundScript.soundObject.audio.PlayOneShot(SoundScript.rat_death);
                        }
                    }
                    MainController.ObstacleReposition = true;  //in maincontroller
                    MainController.gameover = 1;
                    camerashake.shake = 20;
                    savedVelocitydummy = chassis.rigidbody.velocity;
                    savedAngularVelocitydummy = chassis.rigidbody.angularVelocity;
                    // Pushes the kart with -1.8 times its own velocity. For example, 10 units/s
                    // forward becomes 8 units/s backward, a bounce off the obstacle.
                    chassis.rigidbody.AddForce(-savedVelocitydummy * 1.8f, ForceMode.VelocityChange);
                    chassis.rigidbody.AddTorque(-savedAngularVelocitydummy * 1.8f, ForceMode.VelocityChange);
                    // CameraShake waits one second before taking the life.
                    Camera.main.rigidbody.isKinematic = true;
                    StartCoroutine(CameraShake());
                }
            }
            else if (coll.gameObject.name == "mine")
            {
                // A mine skips the impact sounds above; MineBlast plays its own sound and takes
                // the life.
                if (MainController.gameover == 0)
                {
                    MainController.ObstacleReposition = true;  //in maincontroller
                    MainController.gameover = 1;
                    StartCoroutine(MineBlast(coll.gameObject.transform.position, coll.gameObject));
                }
            }
        }

        if (Regex.IsMatch(coll.gameObject.name, @"spirax"))
        {
            // Any name containing spirax marks a route gate. It acts only in state 2 with a level
            // and sublevel inside their totals.
            if(MainController.state == 2 && MainController.level < MainController.total_levels && MainController.sublevel < MainController.total_sublevels[MainController.level])
            {
                if(Specialpointscript.special_names[MainController.level][MainController.sublevel].Count > 0)
                {
                   // While routes are still listed, the gate named in Specialpointscript.buffer is
                   // removed from the list when found. When buffer is null, the door only closes.
                   if(Specialpointscript.buffer != null)
                    {
                        if(coll.gameObject.name == "spirax_final")
                        {
                            // spirax_final raises percent_covered to the next multiple of 100, up
                            // to 400. For example, 130 becomes 200, and exactly 100 also becomes
                            // 200. From 400 up, it stays as it is.
                            if(MainController.percent_covered < 100f)
                            {
                                MainController.percent_covered = 100f;
                            }
                            else if(MainController.percent_covered < 200f)
                            {
                                MainController.percent_covered = 200f;
                            }
                            else if(MainController.percent_covered < 300f)
                            {
                                MainController.percent_covered = 300f;
                            }
                            else if(MainController.percent_covered < 400f)
                            {
                                MainController.percent_covered = 400f;
                            }
                        }
                        for (int j = 0;j < Specialpointscript.special_names[MainController.level][MainController.sublevel].Count; j++)
                        {
                            if(Specialpointscript.buffer == Specialpointscript.special_names[MainController.level][MainController.sublevel][j])
                            {
                                // If routes remain after the removal, the route-checkpoint picture
                                // is shown and DoorClose plays with state 7.
                                Specialpointscript.special_names[MainController.level][MainController.sublevel].RemoveAt(j);
                                if(Specialpointscript.special_names[MainController.level][MainController.sublevel].Count > 0)  //means routes left 
                                {
                                    MainController.r_pic.renderer.material.mainTexture = MainController.r_checkpoint_tex;
                                    StartCoroutine(DoorClose(coll.gameObject, 7));  // 7 - checkpoint
                                    break;
                                }
                                else if(PlayerProperties.cheesecount_per_sublevel >= Specialpointscript.cheesecount_check[MainController.level][MainController.sublevel])
                                {
                                    PlayerProperties.cheesecount_per_sublevel = 0;  //collected cheese initialisation during new level
                                    MainController.state = 6;
                                    GameObject.Find("loadingcam").transform.localScale = new Vector3(1f,1f,1f);

                                    // Scene names follow scener<level>s<sublevel>; for example,
                                    // level 1 sublevel 2 loads scener1s2. After the last sublevel
                                    // the level advances. After the last level both wrap to 0 and
                                    // difficulty rises, capped at 3, while difficulty_int keeps
                                    // counting.
                                    if(MainController.sublevel < MainController.total_sublevels[MainController.level]-1)
                                    {
                                        MainController.sublevel++;
                                        Application.LoadLevel("scener" + MainController.level + "s" + MainController.sublevel);
                                    }
                                    else
                                    {
                                        if(MainController.level < MainController.total_levels-1)
                                        {
                                            MainController.level++;
                                            MainController.sublevel = 0;
                                            Application.LoadLevel("scener" + MainController.level + "s" + MainController.sublevel);
                                        }
                                        else
                                        {
                                            MainController.level = 0;
                                            MainController.sublevel = 0;
                                            if(MainController.difficulty < 3)
                                            {
                                                MainController.difficulty++;  //increase difficulty level within the main controller
                                                MainController.difficulty_increase = true;
                                            }
                                            else
                                            {
                                                MainController.difficulty = 3;
                                            }
                                            MainController.difficulty_int++;
                                            Application.LoadLevel("scener" + MainController.level + "s" + MainController.sublevel);
                                        }
                                    }
                                    break;
                                }
                                else
                                {
                                    MainController.state = 8;
                                }
                            }
                        }
                    }
                    else
                    {
                       StartCoroutine(DoorClose(coll.gameObject, 7)); // 7 - checkpoint  
                    }
                }
                else
                {
                    // With no routes listed, the gate finishes the sublevel directly when there is
                    // enough cheese. It makes the kart kinematic before loading.
                    if(PlayerProperties.cheesecount_per_sublevel >= Specialpointscript.cheesecount_check[MainController.level][MainController.sublevel])
                    {
                       if(coll.gameObject.name == "spirax_final")
                        {
                            if(MainController.percent_covered < 100f)
                            {
                                MainController.percent_covered = 100f;
                            }
                            else if(MainController.percent_covered < 200f)
                            {
                                MainController.percent_covered = 200f;
                            }
                            else if(MainController.percent_covered < 300f)
                            {
                                MainController.percent_covered = 300f;
                            }
                            else if(MainController.percent_covered < 400f)
                            {
                                MainController.percent_covered = 400f;
                            }
                        }
                        PlayerProperties.cheesecount_per_sublevel = 0;  //collected cheese initialisation during new level
                         MainController.state = 6;
                        rigidbody.isKinematic = true;
                        GameObject.Find("loadingcam").transform.localScale = new Vector3(1f,1f,1f);

                        if(MainController.sublevel < MainController.total_sublevels[MainController.level]-1)
                        {
                            MainController.sublevel++;
                            Application.LoadLevel("scener" + MainController.level + "s" + MainController.sublevel);
                        }
                        else
                        {
                            if(MainController.level < MainController.total_levels-1)
                            {
                                MainController.level++;
                                MainController.sublevel = 0;
                                Application.LoadLevel("scener" + MainController.level + "s" + MainController.sublevel);
                            }
                            else
                            {
                                MainController.level = 0;
                                MainController.sublevel = 0;

                                if(MainController.difficulty < 3)
                                {
                                    MainController.difficulty++;  //increase difficulty level within the main controller
                                    MainController.difficulty_increase = true;
                                }
                                else
                                {
                                    MainController.difficulty = 3;
                                }
                                MainController.difficulty_int++;
                                Application.LoadLevel("scener" + MainController.level + "s" + MainController.sublevel);
                            }
                        } 
                   }
                   else
                   {
                       MainController.state = 8;  //cheese required before spirax
                   }
                }
            }
        }

        else if (coll.gameObject.name == "water" || coll.gameObject.name == "water2")
        {
            // Water, water2 and hollowObstacle share Drown, which reads the object's name to pick
            // the picture and the state.
            StartCoroutine(Drown(coll.gameObject));
        }
        
        else if (coll.gameObject.name == "hollowObstacle")
        {
            StartCoroutine(Drown(coll.gameObject));
        }
        
    }
    
    
    /// <summary>
    /// Detaches the follow camera and glides it to the gate's campos child over about 50 frames,
    /// since lerpspeed steps by 0.02. It then lowers the door child to local y -0.025 and sets
    /// MainController.state to the given value. The gate collider is off during the animation so
    /// the kart cannot trigger it again. Four seconds later the door returns to its starting
    /// position.
    /// </summary>
    IEnumerator DoorClose(GameObject g, int state)
    {
        float lerpspeed = 0f;
        Transform campos = g.transform.FindChild("campos");
        Vector3 caminitpos = Camera.main.transform.position;
        Vector3 caminitrot = Camera.main.transform.eulerAngles;
        g.collider.enabled = false;
        // Destroying SmoothFollow2cs gives camera control to this coroutine; the component is not
        // added back here.
        Destroy(Camera.main.GetComponent<SmoothFollow2cs>());
        Camera.main.rigidbody.isKinematic = true;
        GameObject door = g.transform.FindChild("door").gameObject;
        Vector3 doorinitpos = door.transform.position;

        Camera.main.transform.LookAt(this.gameObject.transform.position);
        // This euler assignment replaces the rotation that LookAt just set, so the camera ends
        // with campos's rotation.
        Camera.main.transform.eulerAngles = campos.eulerAngles;

        while(lerpspeed < 1f)
        {
            Camera.main.transform.position = Vector3.Lerp(caminitpos, campos.position, lerpspeed);
            lerpspeed = lerpspeed + 0.02f;
               yield return null;
        }

        if(MainController.ismusic == true)
        {
            SoundScript.soundObject.audio.PlayOneShot(SoundScript.doorslam);
        }

       while(door.transform.localPosition.y > -0.025f)
       {
           // The drop is frame-rate independent: 0.01 × 30 = 0.3 units per second.
           door.transform.localPosition = new Vector3(door.transform.localPosition.x, door.transform.localPosition.y - 0.01f*Time.deltaTime*30, door.transform.localPosition.z);
           yield return null;
       }

		MainController.state = state;
		g.collider.enabled = true;
		yield return new WaitForSeconds(4f);
		door.transform.position = doorinitpos;
    }
    
    /// <summary>
    /// Turns every tagged obstacle into a trigger so the kart passes through them. It tints the
    /// kart, and the rat on other vehicles, translucent green for eight seconds, then blinks
    /// between green and white before restoring everything. The effect lasts about 12.5 seconds in
    /// all.
    /// </summary>
    IEnumerator ArmorEffect()
    {
        foreach(GameObject g in obstacles)
        {
            g.collider.isTrigger = true;
        }
        if(this.gameObject.name == "KartParentSmall0")  //mechanic
        {
		    gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
			gameObject.transform.FindChild("Kart").gameObject.renderer.materials[1].shader = Shader.Find("Transparent/Diffuse");
			Color color0 = gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].color;
			Color color1 = gameObject.transform.FindChild("Kart").gameObject.renderer.materials[1].color;
			// Green with alpha 0.8 lets the transparent shader draw the kart at 80% opacity.
			color0 = Color.green;
			color1 = Color.green;
			color0.a = 0.8f;
			color1.a = 0.8f;
			gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].color = color0;
			gameObject.transform.FindChild("Kart").gameObject.renderer.materials[1].color = color1;
        }
		else   //for rat
		{
            gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
			gameObject.transform.FindChild("rat").gameObject.renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
			Color color0 = gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].color;
			Color color1 = gameObject.transform.FindChild("rat").gameObject.renderer.materials[0].color;
			color0 = Color.green;
			color1 = Color.green;
			color0.a = 0.8f;
			color1.a = 0.8f;
			gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].color = color0;
			gameObject.transform.FindChild("rat").gameObject.renderer.materials[0].color = color1;
		}
        yield return new WaitForSeconds(8f);
		int count = 0;
  		// count runs from 1 to 15. Even counts show green and odd counts show white, so the blink
  		// ends on white after 15 × 0.3 = 4.5 s.
  		while(count < 15)
  		{
            count++;
  		    if(count % 2 == 0)
  			{
				if(this.gameObject.name == "KartParentSmall0")  //mechanic
				{
                  gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
					gameObject.transform.FindChild("Kart").gameObject.renderer.materials[1].shader = Shader.Find("Transparent/Diffuse");
					Color color0 = gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].color;
					Color color1 = gameObject.transform.FindChild("Kart").gameObject.renderer.materials[1].color;
					color0 = Color.green;
					color1 = Color.green;
					color0.a = 0.8f;
					color1.a = 0.8f;
					gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].color = color0;
					gameObject.transform.FindChild("Kart").gameObject.renderer.materials[1].color = color1;
				}
				else   //for rat
				{
                    gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
					gameObject.transform.FindChild("rat").gameObject.renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
					Color color0 = gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].color;
					Color color1 = gameObject.transform.FindChild("rat").gameObject.renderer.materials[0].color;
					color0 = Color.green;
					color1 = Color.green;
					color0.a = 0.8f;
					color1.a = 0.8f;
					gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].color = color0;
					gameObject.transform.FindChild("rat").gameObject.renderer.materials[0].color = color1;
				}
			}
  		     else 		
  		     {
                if(this.gameObject.name == "KartParentSmall0")  //mechanic
    			{
				  gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].shader = Shader.Find("Diffuse");
					gameObject.transform.FindChild("Kart").gameObject.renderer.materials[1].shader = Shader.Find("Diffuse");
					Color color0 = Color.white;
					Color color1 = Color.white;
					color0.a = 1f;
					color1.a = 1f;
					gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].color = color0;
					gameObject.transform.FindChild("Kart").gameObject.renderer.materials[1].color = color1;
    			}
    			else   //for rat
    			{
					gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
					gameObject.transform.FindChild("rat").gameObject.renderer.materials[0].shader = Shader.Find("Transparent/Diffuse");
					Color color0 = Color.white;
					Color color1 = Color.white;
					color0.a = 1f;
					color1.a = 1f;
					gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].color = color0;
					gameObject.transform.FindChild("rat").gameObject.renderer.materials[0].color = color1;
    			}

    		}
    		yield return new WaitForSeconds(0.3f);
  		}
        // This sets every obstacle solid again, except the brick and wood ones that Start made
        // triggers for vehicle numbers 4 and above.
        foreach(GameObject g in obstacles)
        {
            g.collider.isTrigger = VehicleSelection.vehicle_number >= 4 && (g.name=="brickObstacle" || g.name=="woodObstacle");
        }
		// The final restore touches the kart's material 1 on KartParentSmall0 alone, the only kart
		// with two kart materials.
		gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].shader = Shader.Find("Diffuse");
		Color color0r = Color.white;
		Color color1r = Color.white;
		color0r.a = 1f;
		color1r.a = 1f;
		gameObject.transform.FindChild("Kart").gameObject.renderer.materials[0].color = color0r;
		if(this.gameObject.name == "KartParentSmall0")  //mechanic
		{
			gameObject.transform.FindChild("Kart").gameObject.renderer.materials[1].shader = Shader.Find("Diffuse");
			gameObject.transform.FindChild("Kart").gameObject.renderer.materials[1].color = color1r;
		}
    }
    
    /// <summary>
    /// Adds 0.15 to the base maximum speed and turns on MotionBlur on the main camera for seven
    /// seconds. For example, a base of 0.6 gives 0.75. The main camera needs a MotionBlur
    /// component.
    /// </summary>
    IEnumerator SpeedEffect()
    {
           Camera.main.gameObject.GetComponent<MotionBlur>().enabled = true;
		   maxspeed = oldmaxspeed + 0.15f;
           yield return new WaitForSeconds(7f);
           maxspeed = oldmaxspeed;
           Camera.main.gameObject.GetComponent<MotionBlur>().enabled = false;
    }
    
    /// <summary>
    /// Turns the chassis colliders into triggers so the kart sinks through the surface. It moves
    /// the kart down at 0.51 units/s for 50 frames, which is about 0.43 units at 60 fps, and then
    /// takes a life.
    /// </summary>
    IEnumerator Drown(GameObject g)
    {
        velocitycontrol = false;
        
        Destroy(Camera.main.GetComponent<SmoothFollow2cs>());
        Collider[] colls;
		colls=chassis.GetComponents<Collider>();

		for(int i=0;i<colls.Length;i++)
		{
		   colls[i].isTrigger = true;
		}

        Camera.main.rigidbody.isKinematic = true;

		int tempcount=0;
        if(MainController.ismusic == true)
        {
                SoundScript.soundObject.audio.PlayOneShot(SoundScript.rat_death);
        }
		while(tempcount<50)
		{
          chassis.transform.Translate(Vector3.down * 0.51f * Time.deltaTime, Space.World);
		  tempcount++;
		  yield return null;
		}


        // With more than one life left, one is taken and the state follows the object: 5 for
        // water, 18 for water2 and 19 for hollowObstacle, unless the state is already 3. On the
        // last life, lives go to 0, the state becomes 3 unless one of the listed death states is
        // already set, and the kart is paused.
        if(PlayerProperties.number_of_lives>1)
        {
            PlayerProperties.number_of_lives--;
            if(g.name == "water")
            {
                MainController.r_pic.renderer.material.mainTexture = MainController.r_drowned_tex;
                if(MainController.state!=3)
                {
                    MainController.state = 5;
                }
            }
            else if(g.name == "water2")
            {
                MainController.r_pic.renderer.material.mainTexture = MainController.r_tripped_tex;
                if(MainController.state!=3)
                {
                    MainController.state = 18;
                }
            }
            else if(g.name == "hollowObstacle")
            {
                MainController.r_pic.renderer.material.mainTexture = MainController.r_felldown_tex;
                if(MainController.state!=3)
                {
                    MainController.state = 19;
                }
            }
        }
        else
        {
            if(g.name == "water")
            {
                MainController.r_pic.renderer.material.mainTexture = MainController.r_drowned_tex;
            }
            else if(g.name == "water2")
            {
                MainController.r_pic.renderer.material.mainTexture = MainController.r_tripped_tex;
            }
            else if(g.name == "hollowObstacle")
            {
                MainController.r_pic.renderer.material.mainTexture = MainController.r_felldown_tex;
            }
            PlayerProperties.number_of_lives = 0;
            if(MainController.state!=4 && MainController.state!=5 && MainController.state!=17 && MainController.state!=18 && MainController.state!=19)
            {
                MainController.state = 3;
            }
            CarMoveS.OnPauseGame();
        }
        // The colliders become solid again after the sink so the kart can collide once more.
        Camera.main.rigidbody.isKinematic = false;
        for(int i=0;i<colls.Length;i++)
		{
		   colls[i].isTrigger = false;
		}

        velocitycontrol = true;
        yield return null;
    }
    
    /// <summary>
    /// Explodes both the mine and the kart mesh and moves both far away by multiplying their
    /// positions by 100; for example, (2,0,5) becomes (200,0,500). It spawns a copy of
    /// mineExplosion at the mine and takes a life, with state 17 while lives remain or 3 on the
    /// last one. After two seconds only the mine's position is divided back by 100.
    /// </summary>
    IEnumerator MineBlast(Vector3 blastPos, GameObject g)
    {
        Destroy(Camera.main.GetComponent<SmoothFollow2cs>());
        Camera.main.transform.LookAt(g.transform);
        Camera.main.rigidbody.isKinematic = true;
        g.GetComponent<MeshExploder>().Explode();
        g.AddComponent<RepositionObstacle>();
        if(MainController.ismusic == true)
        {
             SoundScript.soundObject.audio.PlayOneShot(SoundScript.mine_explosion);
        }
        chassis.transform.FindChild("Kart").gameObject.GetComponent<MeshExploder>().Explode();
        chassis.transform.FindChild("Kart").gameObject.AddComponent<RepositionObstacle>();
        g.transform.position = g.transform.position*100;
        chassis.transform.position = chassis.transform.position*100;
	    // mineExplosion is the scene object Start found. Instantiate copies it, and the copy's
	    // CFX_AutoDestructShuriken component is enabled.
	    GameObject blast = (GameObject)Instantiate (mineExplosion);
	    blast.GetComponent<CFX_AutoDestructShuriken>().enabled = true;
	    blast.transform.position = blastPos;

        MainController.r_pic.renderer.material.mainTexture = MainController.r_mined_tex;
        if(PlayerProperties.number_of_lives>1)
        {
            PlayerProperties.number_of_lives--;
            if(MainController.state!=3)
            {
                MainController.state = 17;
            }
        }
        else
        {
            PlayerProperties.number_of_lives = 0;
            MainController.state = 3;
            CarMoveS.OnPauseGame();
        }
	    yield return new WaitForSeconds(2f);
        Camera.main.rigidbody.isKinematic = false;
	    g.transform.position = g.transform.position/100;
	    yield return null;
    }

    /// <summary>
    /// Sets pause so that Update stops applying gravity and input for one second after a crash. It
    /// then takes a life: state 4 while lives remain, or state 3 and a kart pause on the last one.
    /// </summary>
    IEnumerator CameraShake()
    {
        Destroy(Camera.main.GetComponent<SmoothFollow2cs>());
        velocitycontrol = false;
        pause = true;
        yield return new WaitForSeconds(1f);

        MainController.r_pic.renderer.material.mainTexture = MainController.r_crashed_tex;
        if(PlayerProperties.number_of_lives>1)
        {
            PlayerProperties.number_of_lives--;
            if(MainController.state!=3)
            {
                MainController.state = 4;
            }
        }
        else
        {
            PlayerProperties.number_of_lives = 0;
            MainController.state = 3;
            CarMoveS.OnPauseGame();
        }

        velocitycontrol = true;
        pause = false;
        // With the follow script gone, the camera turns to face the kart once.
        Camera.main.transform.LookAt(this.transform);
        yield return null;
    }

    /// <summary>
    /// Loads the named scene after one second.
    /// </summary>
    IEnumerator DelayedLoad(string s)
    {
        yield return new WaitForSeconds(1f);
        Application.LoadLevel(s);
    }

    /// <summary>
    /// Blocks the steeringcontrol-gated input in Update for three seconds.
    /// </summary>
    IEnumerator Steercontroltrue()
    {
        steeringcontrol = false;
        yield return new WaitForSeconds(3f);
        steeringcontrol = true;
    }
}
