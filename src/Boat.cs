using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using VLB;

/// <summary>
/// Fields are grouped under inspector headers. calculate_metrics and calculate_gear overwrite the
/// Calculated Values group, so inspector edits to those fields last only until the next load().
/// </summary>
public class boat : MonoBehaviour{

    /// <summary>
    /// When set, OnValidate reloads the shared materials of every material group through
    /// editor_reference.
    /// </summary>
    public bool editor_refresh;
    public ui_hud editor_reference;

    [Header("Stats")]
    public string id;
    public int sale_index;
    public string class_type;
    public string title;
    /// <summary>
    /// load_ui maps 1 to 5 onto the five star sprites; any other value leaves the sprite as it was.
    /// </summary>
    public int star_rating;
    public boat_size boat_size;
    [TextArea] public string description;
    public bool members_only;
    public bool gold_only;
    public bool chest_only;
    /// <summary>
    /// get_sale_value overwrites this with gold_value * 200 when gold_only is set, so for those
    /// boats it is derived rather than authored.
    /// </summary>
    public int cash_value;
    public int gold_value;
    public int gold_only_upgrade_value;
    public int level_requirement;
    public float auto_soak_range_km;
    public float cost_per_km;
    /// <summary>
    /// Multiplied by max_fuel_storage in calculate_metrics to give hull_deterioration_distance, the
    /// travel that wears a full hull down to zero at rate 1.
    /// </summary>
    public int hull_durability;
    public float min_camera_zoom;
    /// <summary>
    /// Scales the total engine thrust in load_engine together with the rigidbody mass and the
    /// engine profile speed.
    /// </summary>
    public float speed_profile;
    public int blue_chip_cost;
    public bool dinghy;
    public bool super_dinghy;
    public bool stored;
    public bool crew_enabled;

    [Header("Perks")]
    public bool perk_indestructible;
    public bool perk_crustacean_bonus;
    public bool perk_fish_bonus;
    public bool perk_shellfish_bonus;
    public bool perk_2x_recreational_bonus;
    public bool perk_gold_paint_bonus;
    /// <summary>
    /// Each unlimited quota perk skips that type's quota clamp in pick_up_pin and add_fish.
    /// calculate_metrics turns each one on at level 10 of the matching quota upgrade.
    /// </summary>
    public bool perk_unlimited_fish_quota;
    public bool perk_unlimited_shellfish_quota;
    public bool perk_unlimited_crustacean_quota;
    /// <summary>
    /// Halves the hull wear charged per unit of distance in Update.
    /// </summary>
    public bool flag_repair_bonus;


    [Header("Gear")]
    public gear_data[] traps;
    public gear_data[] rigs;
    public gear_data[] engine;
    public gear_data[] extras;
    /// <summary>
    /// Set by load_primary_rig and equip. It is not cleared when the rig is unequipped, so
    /// primary_rig_equipped is the flag that says whether it is in use.
    /// </summary>
    public gear_data primary_rig;
    public gear_data secondary_rig;
    /// <summary>
    /// Replaced by load_engine with the engine_dictionary entry for the last equipped engine in the
    /// engine array. If no engine is equipped, it keeps its previous value.
    /// </summary>
    public engine_profile engine_profile;

    public bool primary_rig_equipped;
    public bool secondary_rig_equipped;

    [Header("Level Table")]
    // 0 -> 10
    public int total_level;
    /// <summary>
    /// Levels 0 to 9 interpolate linearly between the matching min and max fields below, as level /
    /// 9. Level 10 either doubles the max or grants a perk, depending on the stat (see
    /// calculate_metrics).
    /// </summary>
    public int crew_level;
    public int hull_level;
    public int quota_fish_level;
    public int quota_crustacean_level;
    public int quota_shellfish_level;
    public int fuel_storage_level;
    public int fish_storage_level;
    public int gear_storage_level;

    /// <summary>
    /// The fuel range also drives hull_deterioration_distance through max_fuel_storage.
    /// </summary>
    public float min_fuel_storage;
    public float max_fuel_storage;

    /// <summary>
    /// min_fish_storage also feeds get_exp_rate.
    /// </summary>
    public float min_fish_storage;
    public float max_fish_storage;

    public float min_gear_storage;
    public float max_gear_storage;

    public float min_fish_quota;
    public float max_fish_quota;

    public float min_shellfish_quota;
    public float max_shellfish_quota;

    public float min_crustacean_quota;
    public float max_crustacean_quota;


    [Header("Calculated Values")]
    public int gear_capacity;
    public int current_gear_value;

    public float fuel_capacity;
    /// <summary>
    /// Remaining fuel, in the same units as world distance. Update subtracts the metres moved
    /// directly from it.
    /// </summary>
    public float current_fuel_capacity;

    /// <summary>
    /// A fraction where 1 means fully repaired. repair() sets it to 1, calculate_metrics clamps it
    /// to 1, and the boat becomes totaled once Update drives it to zero or below.
    /// </summary>
    public float current_hull_health;

    /// <summary>
    /// One storage cap shared by fish, crustaceans and shellfish, compared against
    /// current_fish_value.
    /// </summary>
    public int fish_capacity;
    /// <summary>
    /// The total number of animals held, the sum of all fish_inventory quantities. flush_inventory
    /// rebuilds it from the dictionary.
    /// </summary>
    public int current_fish_value;

    /// <summary>
    /// Each *_quota is the cap for one fish type. The matching current_* counter grows as catches
    /// are stored and goes back to zero in reset_counters.
    /// </summary>
    public int fish_quota;
    public int current_fish_quota;

    public int shellfish_quota;
    public int current_shellfish_quota;

    public int crustacean_quota;
    public int current_crustacean_quota;

    /// <summary>
    /// 1 + crew_level / 9 for levels 0 to 9, and 4 at level 10. For example, level 3 gives about
    /// 1.33.
    /// </summary>
    public float crew_speed_modifier;
    /// <summary>
    /// Per-engine thrust set by load_engine. engine_drag_force is 24% of it and is used while a rig
    /// pin is being dragged.
    /// </summary>
    public float engine_drive_force;
    public float engine_drag_force;

    public float bonus_yield_fish;
    public float bonus_yield_shellfish;
    public float bonus_yield_crustacean;
    /// <summary>
    /// Runs from 1 at hull level 0 down to 0.5 at level 9. It scales the hull wear per unit of
    /// distance in Update.
    /// </summary>
    public float boat_deterioration_rate;
    public float hull_deterioration_distance;

    [Header("References")]
    public Rigidbody rb;
    public AdvancedShipController controller;
    public FloatingObject floatingObject;
    public WaterFX waterFX;
    /// <summary>
    /// The pin being dragged behind the boat. load_rig_pin parents it to this transform at the
    /// local origin.
    /// </summary>
    public pin rig_pin;
    public pin longline_pin;
    public gear_data selected_gear;
    public boat_point boat_point;
    public cull_sensor cull_sensor;
    public tender_sensor tender_sensor;
    public Transform impulse_point;
    /// <summary>
    /// Optional; every call on it is guarded by a null check.
    /// </summary>
    public gear_holder gear_holder;

    public GameObject vcam_first_person;
    public GameObject vcam_third_person;
    public GameObject vcam_overhead;
    public GameObject davit_front;
    public GameObject davit_rear;
    public GameObject flag_staff;
    public GameObject flag_pivot;
    public GameObject trap_spawnpoint;
    public GameObject names_container;
    public pickup_sensor pickup_sensor;

    /// <summary>
    /// The name, color and font index are saved state. load() reapplies them to name_labels through
    /// the set_name* methods.
    /// </summary>
    public bool name_change_enabled;
    public string boat_name;
    public Color boat_name_color;
    public int boat_name_font_index;

    public bool color_change_enabled;
    public material_group[] material_groups;
   
    public material_flag material_flag;

    /// <summary>
    /// Hidden by unload and again by load_cargo for any boat that is not the current one.
    /// </summary>
    public cargo[] cargoes;

    /// <summary>
    /// Filled by load_local_references from the TextMeshPro children of names_container. Each call
    /// appends to the list without clearing it first.
    /// </summary>
    [HideInInspector] public List<TextMeshPro> name_labels;
    /// <summary>
    /// lights and lens_flare are paired by index. The light loops index lens_flare with the lights
    /// count, so lens_flare needs at least as many entries as lights.
    /// </summary>
    public VolumetricLightBeam[] lights;
    public LensFlare[] lens_flare;
    public avatar_point[] avatar_points;
    public fishing_profile[] fishing_spots;

    public Transform ik_hand_left;
    public Transform ik_hand_right;
    public Transform ik_foot_left;
    public Transform ik_foot_right;
    public Transform ik_look_at;


    public Transform compass;
    public Transform steering_wheel;
    public Transform steering_wheel_large;
    public Transform throttle;

    public Transform pt_engine;
    public Transform pt_hull;
    public Transform pt_gear;

    public davit davit_rig;

    // player owned vars
    public boat stored_boat;
    public int parent_sale_index;
    /// <summary>
    /// Loose gear carried aboard, counted by calculate_gear. Unlike fish_inventory and pin_list, it
    /// is not created here when null.
    /// </summary>
    public List<gear_data> gear_inventory;
    /// <summary>
    /// Keyed by the species metadata id, so each species has at most one fish_data entry, and
    /// repeat catches add to its quantity.
    /// </summary>
    public Dictionary<string, fish_data> fish_inventory;
    /// <summary>
    /// Pins this boat has deployed. pickup_sensor.pin_list tracks the same pins, and every removal
    /// path here removes from both lists.
    /// </summary>
    public List<pin> pin_list;

    [Header("Gameplay Variables")]
    public bool dragging;
    public bool deployed;
    public bool driving;
    public bool out_of_fuel;
    public bool totaled;
    public bool broken_down;
    public int fishing_spot_index;
    /// <summary>
    /// Where the last drag payout was computed. Update compares the boat's position against it
    /// every frame.
    /// </summary>
    public Vector3 last_drag_check_location;
    /// <summary>
    /// Update reads and writes this field on GameManager.instance.current_boat to measure the
    /// distance covered each frame.
    /// </summary>
    public Vector3 last_location;

    /// <summary>
    /// The distance covered in the latest frame only, not a running total.
    /// </summary>
    public float distance_traveled;
    /// <summary>
    /// Distance left before the engine breaks down. repair_engine sets it and Update counts it
    /// down.
    /// </summary>
    public float breakdown_distance;

    /// <summary>
    /// Stops and hides the boat's working parts, then hands the cull sensor to the shared
    /// cull_sensors container at the boat's current position, so the sensor no longer moves with
    /// the boat. The GameObject stays active only when stored is set.
    /// </summary>
    public void deactivate(){
        unload();
        cull_sensor.transform.position = transform.position;
        cull_sensor.transform.SetParent( GameManager.instance.cull_sensors.transform );
        if( stored ){
            gameObject.SetActive( true );
        }
        else{
            gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Moves both the hull and its floating object to the no-collision layer and makes the body
    /// kinematic, so physics neither moves the boat nor collides with it until enable_collision
    /// reverses both.
    /// </summary>
    public void disable_collision(){
        gameObject.layer = floatingObject.gameObject.layer = GameManager.layer_no_collision;
        rb.isKinematic = true;
    }

    public void enable_collision(){
        gameObject.layer = floatingObject.gameObject.layer = GameManager.layer_boat;
        rb.isKinematic = false;
    }

    /// <summary>
    /// Acts only for the current boat. It resets the player avatar, restarts the engine audio when
    /// the HUD is in the boat menu, and brings back any stored boat aboard.
    /// </summary>
    void OnEnable(){
        if( this == GameManager.instance.current_boat ){
            GameManager.instance.player_avatar.Reset();
            if( ui_hud.instance.menu_state == menu_state.boat ){
                reset_engine();
            }
            if( stored_boat != null ){
                stored_boat.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Runs in the editor whenever a serialized value changes. It is used to preview material
    /// groups.
    /// </summary>
    void OnValidate(){
        if(editor_refresh){
            for(int i = 0;i < material_groups.Length;i ++){
                material_groups[i].load_shared_materials( editor_reference );
            }
        }
    }

    /// <summary>
    /// Ensures both collections exist before any catch or pin is added, and gives the floating
    /// object a back-reference to this boat.
    /// </summary>
    public void Awake(){
        if(fish_inventory == null){
            fish_inventory = new Dictionary<string, fish_data>();
        }
        if(pin_list == null){
            pin_list = new List<pin>();
        }
        floatingObject.boat = this;
    }

    /// <summary>
    /// Returns 5000 / (min_fish_storage * 5), capped at 1. A min_fish_storage of 500 gives 2, which
    /// is capped to 1. A value of 2000 gives 0.5. A value of 0 divides to float infinity, which
    /// also returns 1.
    /// </summary>
    public float get_exp_rate(){
        return Mathf.Min(1, (5000f / (min_fish_storage * 5)) );
    }

    /// <summary>
    /// Zeroes all three quota counters and saves the boat, so the new counters persist.
    /// </summary>
    public void reset_counters(){
        current_fish_quota = current_shellfish_quota = current_crustacean_quota = 0;
        SaveManager.instance.save_boat(this);
    }

    /// <summary>
    /// Syncs the cull sensor and last_location to the boat, so the next Update distance is measured
    /// from here.
    /// </summary>
    public void update_world_position(){
        cull_sensor.transform.position = last_location = transform.position;
    }

    /// <summary>
    /// Starts rig-payout tracking from the current position. Update fires the first payout after 15
    /// more units of travel.
    /// </summary>
    public void drag(){
        dragging = true;
        last_drag_check_location = transform.position;
    }

    /// <summary>
    /// Restores full drive thrust on every engine and resets the drag checkpoint. It does not clear
    /// dragging; flush_rig_pin does that itself.
    /// </summary>
    public void drive(){

        last_drag_check_location = transform.position;
        
        for(int i = 0;i < controller.engines.Count;i ++){
            controller.engines[i].maxThrust = engine_drive_force;
        }
    }

    /// <summary>
    /// Clears the breakdown and sets the next breakdown distance to fuel_capacity * reliability *
    /// current_hull_health, capped at 35000. For example, 20000 fuel, reliability 0.8 and full
    /// health give 16000. Update only counts this down when reliability is below 1.
    /// </summary>
    public void repair_engine(){
        broken_down = false;
        breakdown_distance = Mathf.Min( fuel_capacity * engine_profile.reliability * current_hull_health, 35000f );
        ui_hud.instance.boat_controls.load_metadata();
    }

    /// <summary>
    /// Checks extras, then rigs, then traps, for any entry of the given type, whether equipped or
    /// not. The engine array is not searched.
    /// </summary>
    public bool contains_gear( gear_type type ){
        int len = extras.Length;
        for(int i = 0;i < len;i++){
            if(extras[i].metadata_gear.type == type){
                return true;
            }
        }
        len = rigs.Length;
        for(int i = 0;i < len;i++){
            if(rigs[i].metadata_gear.type == type){
                return true;
            }
        }
        len = traps.Length;
        for(int i = 0;i < len;i++){
            if(traps[i].metadata_gear.type == type){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the equipped flag of the first entry of the given type, searching extras and then
    /// rigs. Later entries of the same type are ignored, and traps and engines are never searched.
    /// </summary>
    public bool gear_equipped( gear_type type ){
        int len = extras.Length;
        for(int i = 0;i < len;i++){
            if(extras[i].metadata_gear.type == type){
                return extras[i].equipped;
            }
        }
        len = rigs.Length;
        for(int i = 0;i < len;i++){
            if(rigs[i].metadata_gear.type == type){
                return rigs[i].equipped;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches by reference across extras, rigs and engine. A gear_data that is in none of them
    /// reports false.
    /// </summary>
    public bool gear_equipped( gear_data data ){
        int len = extras.Length;
        for(int i = 0;i < len;i++){
            if(extras[i] == data){
                return extras[i].equipped;
            }
        }
        len = rigs.Length;
        for(int i = 0;i < len;i++){
            if(rigs[i] == data){
                return rigs[i].equipped;
            }
        }
        len = engine.Length;
        for(int i = 0;i < len;i++){
            if(engine[i] == data){
                return engine[i].equipped;
            }
        }
        return false;
    }

    /// <summary>
    /// Every 15 units of travel while dragging, the checkpoint moves and ZoneManager recomputes the
    /// rig pin's payout. Fast boats can overshoot a checkpoint, but only one payout fires per
    /// frame.
    /// </summary>
    public void Update(){
        if(dragging){
            if(Vector3.Distance( last_drag_check_location, transform.position ) >= 15 ){
                last_drag_check_location = transform.position;
                ZoneManager.instance.calculate_rig_payout(rig_pin);
            }
        }

        if(driving){
            if(!totaled && !out_of_fuel){
                // The distance is measured from the current boat's last_location, which is moved
                // to this position two steps later, so each stretch of travel is charged once.
                distance_traveled = ( GameManager.instance.current_boat.last_location - transform.position ).magnitude;
                // An engine with reliability of 1 or more never breaks down, because the countdown
                // is skipped entirely.
                if(!broken_down && engine_profile.reliability < 1){
                    breakdown_distance -= distance_traveled;
                    if(breakdown_distance < 0){
                        broken_down = true;
                        ui_hud.instance.boat_controls.disable_throttle();
                        ui_hud.instance.boat_controls.load_metadata();
                        AudioManager.instance.Play("fx_breakdown");
                        ui_hud.instance.overlay.fade("ENGINE BROKEN");
                    }
                }
                
                // Advancing the checkpoint here, and only while the boat can still run, means the
                // frames spent totaled or out of fuel are not charged.
                GameManager.instance.current_boat.last_location = transform.position;
                
                GameManager.instance.current_boat.current_fuel_capacity -= distance_traveled ;
                // Wear is distance / hull_deterioration_distance * rate. With max_fuel_storage
                // 10000 and durability 5, that distance is 50000, so 500 units at rate 1 cost 0.01
                // health, or 0.005 with the flag bonus.
                if(!perk_indestructible){
                    if(flag_repair_bonus){
                        GameManager.instance.current_boat.current_hull_health -= ( distance_traveled / hull_deterioration_distance ) * 0.5f * boat_deterioration_rate;    
                    }
                    else{
                        GameManager.instance.current_boat.current_hull_health -= ( distance_traveled / hull_deterioration_distance ) * boat_deterioration_rate;
                    }
                }

                // Both failure states disable the throttle. The boat stays in that state until
                // repair() or refuel() clears the flag.
                if(GameManager.instance.current_boat.current_hull_health <= 0){
                    totaled = true;
                    ui_hud.instance.boat_controls.disable_throttle();
                }
                
                if(GameManager.instance.current_boat.current_fuel_capacity <= 0){
                    out_of_fuel = true;
                    ui_hud.instance.boat_controls.disable_throttle();
                }
            }
            // The cull sensor follows the boat every driving frame, even when totaled or out of
            // fuel.
            cull_sensor.transform.position = transform.position;
        }
    }

    /// <summary>
    /// Prepares a freshly instantiated boat before load(). It ensures the collections exist, loads
    /// material groups, and falls back to the first country flag when the current flag has no name.
    /// It gives every gear_data in rigs, engine, extras, traps, the loose inventory and the
    /// deployed pins a back-reference via load_metadata(this), then collects the name labels that
    /// load() later styles.
    /// </summary>
    public void load_local_references(){
        if(fish_inventory == null){
            fish_inventory = new Dictionary<string, fish_data>();
        }
        if(pin_list == null){
            pin_list = new List<pin>();
        }
        Debug.Log(this.name);
        for(int i = 0;i < material_groups.Length;i ++){
            material_groups[i].load();
        }
        if( material_flag.name == string.Empty ){
            material_flag = ui_hud.instance.flags_country[0];
        }

        int len = rigs.Length;
        for(int i = 0;i < len;i ++){
            rigs[i].load_metadata(this);            
        }
        len = engine.Length;
        for(int i = 0;i < len;i ++){
            engine[i].load_metadata(this);
        }
        len = extras.Length;
        for(int i = 0;i < len;i ++){
            extras[i].load_metadata(this);            
        }
        len = traps.Length;
        for(int i = 0;i < len;i ++){
            traps[i].load_metadata(this);
        }
        len = gear_inventory.Count;
        for(int i = 0;i < len;i ++){
            gear_inventory[i].load_metadata(this);
        }
        len = pin_list.Count;
        for(int i = 0;i < len;i ++){
            pin_list[i].gear_data.load_metadata(this);
        }

        if( names_container != null ){
            foreach( Transform child in names_container.transform ){
                TextMeshPro tmp = child.GetComponent<TextMeshPro>();
                if(tmp != null){
                    name_labels.Add(tmp);
                }
            }
        }

    }

    /// <summary>
    /// Returns the boat to an idle look: lights off, engine audio stopped, velocity zeroed, every
    /// rig and extra turned off, and cargo, rod holders and the tender sensor hidden. load() calls
    /// this first, so it can rebuild from a known state.
    /// </summary>
    public void unload(){
        force_lights_off();
        stop_engine();
        rb.velocity = Vector3.zero;
        int len = rigs.Length;
        if( len > 0 ){
            for(int i = 0;i < len;i ++){
                if( rigs[i].rig != null ){
                    rigs[i].rig.turn_off();
                }
            }
        }
        len = extras.Length;
        if( len > 0 ){
            for(int i = 0;i < len;i ++){
                if( extras[i].rig != null ){
                    extras[i].rig.turn_off();
                }
            }
        }
        len = cargoes.Length;
        for(int i = 0;i < len;i ++){
            cargoes[i].gameObject.SetActive(false);
        }
        len = fishing_spots.Length;
        for(int i = 0;i < len;i ++){
            if( fishing_spots[i].rod_holder != null ){
                fishing_spots[i].rod_holder.SetActive(false);
            }
        }
        if( tender_sensor != null ){
            tender_sensor.gameObject.SetActive(false);
        }
    }

    public void load(){
        
        unload();

        // Only the current boat gets an active tender sensor.
        if( tender_sensor != null && this == GameManager.instance.current_boat){
            tender_sensor.gameObject.SetActive(true);
        }

        // The rigs are loaded before update_lights, because the light methods only reach rigs
        // whose equipped flags load_primary_rig and load_secondary_rig have just set.
        load_primary_rig();
        load_secondary_rig();
        GameManager.instance.rig_boat_controls.load(this);

        set_name(boat_name);
        set_name_color(boat_name_color);
        set_name_font(boat_name_font_index);

        for(int i = 0;i < material_groups.Length;i ++){
            material_groups[i].update();
        }

        load_cargo();

        pickup_sensor.boat = this;

        update_rod_holders();

        // calculate_metrics calls load_engine again, so thrust is set twice on each load.
        load_engine();

        calculate_metrics();

        update_lights();
    }

    /// <summary>
    /// Night, and every cloudy rain or snow weather, forces the lights on. Every other weather type
    /// forces them off.
    /// </summary>
    public void update_lights(){
        switch(GameManager.instance.weather_type){
            case weather_type.night :
            case weather_type.cloudy_night :
            case weather_type.cloudy_rain_day :
            case weather_type.cloudy_rain_night :
            case weather_type.cloudy_snow_day :
            case weather_type.cloudy_snow_night :
                force_lights_on();
            break;
            default:
                force_lights_off();
            break;
        }
    }

    /// <summary>
    /// Only the current boat shows rod holders, and only at unlocked fishing spots. Any other boat
    /// hides all of them.
    /// </summary>
    public void update_rod_holders(){
        if(GameManager.instance.current_boat == this){
            for(int i = 0;i < fishing_spots.Length;i ++){
                if(fishing_spots[i].locked){
                    if(fishing_spots[i].rod_holder != null){ 
                        fishing_spots[i].rod_holder.SetActive(false);
                    }
                }
                else{
                    if(fishing_spots[i].rod_holder != null){ 
                        fishing_spots[i].rod_holder.SetActive(true);
                    }
                }
            }
        }else{
            for(int i = 0;i < fishing_spots.Length;i ++){
                if(fishing_spots[i].rod_holder != null){ 
                    fishing_spots[i].rod_holder.SetActive(false);
                }
            }
        }
        
    }

    /// <summary>
    /// The current boat's cargo is left untouched. Any other boat has all its cargo hidden.
    /// </summary>
    public void load_cargo(){
        if(this == GameManager.instance.current_boat){
            return;
        }
        for(int i = 0;i < cargoes.Length;i ++){
            cargoes[i].gameObject.SetActive(false);
        }
        return;
    }

    
    /// <summary>
    /// Total thrust is mass * 5 * speed_profile * (0.5 + engine speed), split evenly across the
    /// engines. For example, mass 1000, profile 1, speed 0.5 and two engines give 5000, so chunk is
    /// 2500 per engine. Thrusters then get about 404.5 each, and drag force is 600.
    /// </summary>
    public void load_engine(){
        

        int len = engine.Length;
        for(int i = 0;i < len;i ++){
            if(engine[i].equipped){ 
                // The equipped engine's name must be a key in engine_dictionary, or the dictionary
                // indexer throws. When several engines are equipped, the last one in the array
                // wins.
                engine_profile = DataManager.instance.engine_dictionary[ engine[i].metadata_gear.name ];
            }
        }
        float divisive_speed = (rb.mass * 5 * speed_profile) * (0.5f + engine_profile.speed);
        len = controller.engines.Count;
        float chunk = divisive_speed / len;
        for(int i = 0;i < len;i ++){
            controller.engines[i].maxThrust = chunk;
            controller.engines[i].audioSource.clip = engine_profile.fx_idle;
            controller.engines[i].pitch = controller.engines[i].pitchRange = engine_profile.speed;
            controller.engines[i].audioSource.minDistance = 15;
            controller.engines[i].audioSource.maxDistance = 50;
        }

        len = controller.thrusters.Count;
        if(len > 0){
            for(int i = 0;i < len;i ++){
                controller.thrusters[i].maxThrust = chunk * 0.1618f;
            }
        }

        engine_drive_force = chunk;
        engine_drag_force = chunk * 0.24f;

        
    }

    /// <summary>
    /// Replays the idle clip on the first engine only, without the startup sound that start_engine
    /// plays.
    /// </summary>
    public void reset_engine(){
        controller.engines[0].audioSource.Play();
    }

    /// <summary>
    /// Plays the startup sound and idle clip, then picks reduced drag thrust or full drive thrust
    /// according to dragging.
    /// </summary>
    public void start_engine(){
        AudioManager.instance.Play(engine_profile.fx_startup);
        controller.engines[0].audioSource.Play();
        if(dragging){
            for(int i = 0;i < controller.engines.Count;i ++){
                controller.engines[i].maxThrust = engine_drag_force;
            }
        }else{
            for(int i = 0;i < controller.engines.Count;i ++){
                controller.engines[i].maxThrust = engine_drive_force;
            }
        }
    }

    /// <summary>
    /// Stops only the engine audio. Thrust values are left as they are.
    /// </summary>
    public void stop_engine(){
        controller.engines[0].audioSource.Stop();
    }

    /// <summary>
    /// The last equipped rig that has a rig object becomes primary. Unequipped rigs are turned off.
    /// The primary rig then gets the first matching prop from gear_inventory, and its rope actors
    /// are reset. With no primary rig, both primary ropes are hidden.
    /// </summary>
    public void load_primary_rig(){

        primary_rig_equipped = false;
        // Load primary
        int len = rigs.Length;
        if( len > 0 ){
            for(int i = 0;i < len;i ++){

                if(rigs[i].equipped){
                    if(rigs[i].rig != null){
                        primary_rig = rigs[i];
                        primary_rig_equipped = true;
                    }
                }else{
                    if(rigs[i].rig != null){
                        rigs[i].rig.turn_off();
                        
                    }
                }
            }
        }
        if(primary_rig_equipped && primary_rig.rig != null){
            primary_rig.rig.load( primary_rig );
            primary_rig.rig.unload_prop();
            len = gear_inventory.Count;
            for(int i = 0;i < len;i ++){
                // micro dragger logic
                if(primary_rig.metadata_gear.type == gear_type.rig_micro_dragger){
                    gear_type prop_type = gear_inventory[i].metadata_gear.type;
                    if(prop_type == gear_type.net || prop_type == gear_type.dredge){
                        primary_rig.rig.load_prop(gear_inventory[i]);
                        break;
                    }
                }
                //generic load
                else if(gear_inventory[i].metadata_gear.required_gear_type == primary_rig.metadata_gear.type){
                    primary_rig.rig.load_prop(gear_inventory[i]);
                    break;
                }
            }

            // reset the ropes
            GameManager.instance.rope_rig_primary_left.rope.ResetActor();
            GameManager.instance.rope_rig_primary_right.rope.ResetActor();
            primary_rig.rig.turn_on_rope();
        }
        else{
            GameManager.instance.rope_rig_primary_left.gameObject.SetActive(false);
            GameManager.instance.rope_rig_primary_right.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a rig of the given type with its ropes and a prop taken from the traps array, even
    /// when the player has not equipped it. Every rig of that type is marked equipped for the load.
    /// Afterwards, unless it was already the primary rig, the last one found is unmarked and
    /// primary_rig_equipped is cleared, while the rig object stays loaded.
    /// </summary>
    public void force_load_primary_rig(gear_type type){
        bool was_equipped = false;
        gear_data to_be_equipped = null;
        int len = rigs.Length;
        if( len > 0 ){
            for(int i = 0;i < len;i ++){
                if(rigs[i].metadata_gear.type == type ){
                    if(primary_rig_equipped){
                        if(primary_rig == rigs[i]){
                            was_equipped = true;
                        }
                    }
                    rigs[i].equipped = true;
                    to_be_equipped = rigs[i];
                }
            }
        }
        if(to_be_equipped != null){
            load_primary_rig();
            update_lights();

            len = traps.Length;
            for(int i = 0;i < len;i ++){
                // micro dragger logic
                if(to_be_equipped.metadata_gear.type == gear_type.rig_micro_dragger){
                    gear_type prop_type = traps[i].metadata_gear.type;
                    if(prop_type == gear_type.net || prop_type == gear_type.dredge){
                        primary_rig.rig.load_prop( traps[i] );
                        break;
                    }
                }
                //generic load
                else if(traps[i].metadata_gear.required_gear_type == to_be_equipped.metadata_gear.type){
                    primary_rig.rig.load_prop(traps[i]);
                    break;
                }
            }
            primary_rig.rig.turn_on_rope();
            if(!was_equipped){
                to_be_equipped.equipped = false;
                primary_rig_equipped = false;
            }
        }
    }

    /// <summary>
    /// An equipped davit or super davit sets davit_rig. An equipped paravane becomes the secondary
    /// rig. Other equipped extras are simply activated, and unequipped extras are turned off. The
    /// secondary ropes are reset for a paravane and hidden otherwise.
    /// </summary>
    public void load_secondary_rig(){

        secondary_rig_equipped = false;
        int len = extras.Length;
        if( len > 0 ){
            for(int i = 0;i < len;i ++){

                if(extras[i].metadata_gear.type == gear_type.davit
                || extras[i].metadata_gear.type == gear_type.super_davit ){
                    if(extras[i].equipped){
                        davit_rig = extras[i].rig.gameObject.GetComponent<davit>();
                    }
                }

                if(extras[i].equipped){
                    if(extras[i].metadata_gear.type == gear_type.paravene){
                        secondary_rig = extras[i];
                        secondary_rig_equipped = true;
                    }
                    else{
                        if(extras[i].rig != null){ 
                            extras[i].rig.gameObject.SetActive(true);
                        }
                    }
                    Debug.Log("loading");
                }
                else{
                    if(extras[i].rig != null){ 
                        extras[i].rig.turn_off();
                    }
                }
            }
        }
        if( stored_boat != null ){
            stored_boat.gameObject.SetActive(true);
        }
        if(secondary_rig_equipped && secondary_rig.rig != null){
            secondary_rig.rig.load(secondary_rig);
            secondary_rig.rig.load_prop(secondary_rig);
            GameManager.instance.rope_rig_secondary_left.rope.ResetActor();
            GameManager.instance.rope_rig_secondary_right.rope.ResetActor();
            secondary_rig.rig.turn_on_rope();
        }
        else{
            GameManager.instance.rope_rig_secondary_left.gameObject.SetActive(false);
            GameManager.instance.rope_rig_secondary_right.gameObject.SetActive(false);
        }
    }

    public void force_load_secondary_rig(gear_type type){

        // Only a paravane passes this switch. Every other type returns without changing anything.
        switch(type){
            // add to list of secondary rigs that spawn
            case gear_type.paravene:
            
            break;
            default:
                return;
        }

        // Only paravanes can be forced. The method exits early, with the flag as it was, if the
        // paravane is already equipped.
        bool was_equipped = secondary_rig_equipped;
        secondary_rig_equipped = false;
        gear_data to_be_equipped = null;
        int len = extras.Length;
        if( len > 0 ){
            for(int i = 0;i < len;i ++){
                if(extras[i].metadata_gear.type == type ){
                    if(extras[i].equipped){
                        secondary_rig_equipped = was_equipped;
                        return;
                    }
                    extras[i].equipped = true;
                    to_be_equipped = extras[i];
                }
            }
        }
        // The paravane is loaded as if equipped, then its flag and secondary_rig_equipped are
        // cleared, leaving the rig showing without counting as equipped.
        if(to_be_equipped != null){
            load_secondary_rig();
            update_lights();
            to_be_equipped.equipped = false;
            secondary_rig_equipped = false;
        }
    }

    /// <summary>
    /// Each avatar point positions itself against this boat.
    /// </summary>
    public void load_crew(){
        for(int i = 0;i < avatar_points.Length;i ++){
            avatar_points[i].load(this);
        }
    }

    /// <summary>
    /// The current on or off state is read from the first lens flare, so lens_flare must not be
    /// empty and all lights are assumed to be in step. Turning them on also sets both beam alphas
    /// to 0.1618.
    /// </summary>
    public void toggle_lights(){
        if(lens_flare[0].enabled){
            for(int i = 0;i < lights.Length;i ++){
                lights[i].enabled = false;
                lens_flare[i].enabled = false;
            }
        }else{
            for(int i = 0;i < lights.Length;i ++){
                lights[i].enabled = true;
                lens_flare[i].enabled = true;


                lights[i].alphaInside = lights[i].alphaOutside = 0.1618f;
            }
        }
        if(primary_rig_equipped){
            primary_rig.rig.toggle_lights();
        }
        if(secondary_rig_equipped){
            secondary_rig.rig.toggle_lights();
        }
        if(gear_holder != null){
            gear_holder.toggle_lights();
        }
    }

    /// <summary>
    /// Light beams are enabled only when the light setting index is 1. Lens flares are turned on
    /// regardless of that setting.
    /// </summary>
    public void force_lights_on(){
        for(int i = 0;i < lights.Length;i ++){

            if(GameManager.instance.light_settings_index == 1){
                lights[i].enabled = true;
                lights[i].alphaInside = lights[i].alphaOutside = 0.1618f;
            }
            else{
                lights[i].enabled = false;
            }

            lens_flare[i].enabled = true;
        }
        if(primary_rig_equipped && primary_rig.rig != null){
            primary_rig.rig.force_lights_on();
        }
        if(secondary_rig_equipped && secondary_rig.rig != null){
            secondary_rig.rig.force_lights_on();
        }
        if(gear_holder != null){
            gear_holder.turn_on_lights();
        }
    }

    /// <summary>
    /// Turns every light and flare off, then the equipped rigs' lights and the gear holder's
    /// lights.
    /// </summary>
    public void force_lights_off(){
        for(int i = 0;i < lights.Length;i ++){
            lights[i].enabled = false;
            lens_flare[i].enabled = false;
        }
        if(primary_rig_equipped && primary_rig.rig != null){
            primary_rig.rig.force_lights_off();
        }
        if(secondary_rig_equipped && secondary_rig.rig != null){
            secondary_rig.rig.force_lights_off();
        }
        if(gear_holder != null){
            gear_holder.turn_off_lights();
        }
    }

    /// <summary>
    /// Only shows the overlay text; no rig method is called here.
    /// </summary>
    public void gear_lowered(){
        if( primary_rig != null ){
            ui_hud.instance.overlay.fade("GEAR LOWERED");
        }        
    }

    public void gear_raised(){
        if( primary_rig != null ){
            primary_rig.rig.raise();
        }
    }

    /// <summary>
    /// Raises both arms of the primary rig, so a primary rig with a rig object must be present.
    /// </summary>
    public void retrieve_gear(){
        primary_rig.rig.arm_left.obi_controller.raise() ;
        primary_rig.rig.arm_right.obi_controller.raise() ;
    }

    /// <summary>
    /// Builds one bullet line per perk, each ending in a newline, and returns an empty string when
    /// there are none. The unlimited quota perks and the flag repair bonus are not listed.
    /// </summary>
    public string get_perk_list(){
        string perks = string.Empty;
        if(perk_indestructible){
            perks+="* Indestructible\n";
        }
        if(perk_crustacean_bonus){
            perks+="* Crustacean bonus (+5% yield)\n";
        }
        if(perk_fish_bonus){
            perks+="* Fish bonus (+5% yield)\n";
        }
        if(perk_shellfish_bonus){
            perks+="* Shellfish bonus (+5% yield)\n";
        }
        if(perk_2x_recreational_bonus){
            perks+="* 2x Recreational Fishing EXP Bonus\n";
        }
        if(perk_gold_paint_bonus){
            perks+="* Gold paint bartar bonus (+5% sale)\n";
        }
        return perks;
    }

    public void load_ui(TextMeshProUGUI text_title, UnityEngine.UI.Image stars, TextMeshProUGUI text_class ){
        switch(star_rating){
            case 1:
                stars.sprite = ui_hud.instance.icon_stars_1;
            break;
            case 2:
                stars.sprite = ui_hud.instance.icon_stars_2;
            break;
            case 3:
                stars.sprite = ui_hud.instance.icon_stars_3;
            break;
            case 4:
                stars.sprite = ui_hud.instance.icon_stars_4;
            break;
            case 5:
                stars.sprite = ui_hud.instance.icon_stars_5;
            break;
        }
        text_title.text = title ;
        text_class.text = class_type ;
    }

    /// <summary>
    /// Stores the value so it is saved, then pushes it to every collected label. The font and color
    /// setters below follow the same pattern.
    /// </summary>
    public void set_name( string str ){
        boat_name = str;
        for(int i = 0;i < name_labels.Count;i ++){
            name_labels[i].text = str;
        }
    }
    public void set_name_font( int index ){
        boat_name_font_index = index;
        for(int i = 0;i < name_labels.Count;i ++){
            // index must be within ui_hud.instance.fonts.
            name_labels[i].font = ui_hud.instance.fonts[index];
        }
    }
    public void set_name_color( Color c ){
        boat_name_color = c;
        for(int i = 0;i < name_labels.Count;i ++){
            name_labels[i].color = c;
        }
    }
    /// <summary>
    /// Repositions the crew, then shows the player avatar for camera indexes 0, 1 and 3 and hides
    /// it for 2. Any other index leaves the avatar as it was.
    /// </summary>
    public void update_avatar_position(){

        for(int i = 0;i < avatar_points.Length;i ++){
            avatar_points[i].load(this);
        }
        

        switch(GameManager.instance.rig_camera.camera_index){
            case 0:// first person
            case 1: // third person
            case 3: // FIN LIFT
                    if(GameManager.instance.player_avatar != null){
                        GameManager.instance.player_avatar.turn_on();
                    }
                break;
            case 2: // overview
                    if(GameManager.instance.player_avatar != null){
                        GameManager.instance.player_avatar.turn_off();
                    }
                break;
        }
    }

    /// <summary>
    /// Recomputes every derived stat from the upgrade levels. Each perk gives a flat 5% yield bonus
    /// for its fish type, and the level-10 perks are only ever set, never cleared here.
    /// </summary>
    public void calculate_metrics(){
        if(perk_crustacean_bonus){
            bonus_yield_crustacean = 0.05f;
        }else{
            bonus_yield_crustacean = 0;
        }
        if(perk_fish_bonus){
            bonus_yield_fish = 0.05f;
        }else{
            bonus_yield_fish = 0;
        }
        if(perk_shellfish_bonus){
            bonus_yield_shellfish = 0.05f;
        }else{
            bonus_yield_shellfish = 0;
        }

        load_engine();

        crew_speed_modifier = 1 +  crew_level / 9f ;
        if(crew_level == 10){
            crew_speed_modifier = 4;
        }

        // Example: min 1000, max 4000 at level 3 gives 1000 + 3000 * 3 / 9 = 2000. Level 9 gives
        // 4000, and level 10 doubles the max to 8000.
        fuel_capacity = min_fuel_storage + ( max_fuel_storage - min_fuel_storage ) * ( fuel_storage_level / 9f) ;
        if(fuel_storage_level == 10){
            fuel_capacity = max_fuel_storage * 2;
        }

        // CeilToInt rounds partial capacity up. At level 10, max_fish_storage is truncated to an
        // int before doubling, so 250.7 becomes 500.
        fish_capacity = Mathf.CeilToInt( min_fish_storage + ( max_fish_storage - min_fish_storage ) * ( fish_storage_level / 9f ) );
        if(fish_storage_level == 10){
            fish_capacity = (int)max_fish_storage * 2;
        }

        // Level 3 gives 1 - 0.5 * 3 / 9, about 0.83. Level 10 would give about 0.44, but the
        // indestructible perk set next stops Update from applying any wear.
        boat_deterioration_rate = 1 - 0.5f * ( hull_level / 9f ) ;
        if(hull_level == 10){
            perk_indestructible = true;
        }

        fish_quota = Mathf.CeilToInt( min_fish_quota + ( max_fish_quota - min_fish_quota ) * ( quota_fish_level / 9f ) );
        if(quota_fish_level == 10){
            perk_unlimited_fish_quota = true;
        }

        shellfish_quota = Mathf.CeilToInt( min_shellfish_quota + ( max_shellfish_quota - min_shellfish_quota ) * ( quota_shellfish_level / 9f ) );
        if(quota_shellfish_level == 10){
            perk_unlimited_shellfish_quota = true;
        }

        crustacean_quota = Mathf.CeilToInt( min_crustacean_quota + ( max_crustacean_quota - min_crustacean_quota ) * ( quota_crustacean_level / 9f ) );
        if(quota_crustacean_level == 10){
            perk_unlimited_crustacean_quota = true;
        }

        // The distance over which a full hull wears to zero at rate 1, as used in Update.
        hull_deterioration_distance = max_fuel_storage * hull_durability;

        if(current_hull_health > 1){ // handle edge case where capacities are adjusted
            current_hull_health = 1;
        }
        // The gear totals come last, because they read primary_rig_equipped as set by the
        // preceding loads.
        calculate_gear();
    }

    // gear stuff
    public void calculate_gear(){

        current_gear_value = 0;
        gear_capacity = Mathf.CeilToInt( min_gear_storage + ( max_gear_storage - min_gear_storage ) * ( gear_storage_level / 9f ) );
        if(gear_storage_level == 10){
            gear_capacity = (int)max_gear_storage * 2;
        }

        
        if(primary_rig_equipped){
            current_gear_value += primary_rig.profile.storage_cost;
        }

        int len = gear_inventory.Count;
        for(int i = 0;i < len;i ++){
            current_gear_value += gear_inventory[i].profile.storage_cost;
        }

        len = pin_list.Count;
        for(int i = 0;i < len;i ++){
            current_gear_value += pin_list[i].gear_data.profile.storage_cost;
        }
    }

    /// <summary>
    /// Applies one equip action per gear type, then always calls load() to rebuild the boat. Types
    /// not named in the switch change nothing, but they still trigger a full load.
    /// </summary>
    public void equip( gear_data data ){

        int len = 0;
        switch(data.metadata_gear.type){
            // singular install
            case gear_type.rig_net:
            case gear_type.rig_dredge:
            case gear_type.rig_long_line:
            case gear_type.rig_crab_block:
            case gear_type.rig_micro_dragger:
            case gear_type.rig_gill_net:
                
                len = rigs.Length;
                for(int i = 0;i < len;i ++){
                    if( rigs[i] != data ){
                        rigs[i].equipped = false;
                    }
                }
                // Toggles the rig and mirrors the result in primary_rig_equipped. Turning it off
                // leaves primary_rig pointing at it.
                primary_rig_equipped = data.equipped = !data.equipped;
                if(primary_rig_equipped){
                    primary_rig = data;
                }
                    
            break;

            // if it's a gear add it to the invatory
            case gear_type.trap:
            case gear_type.net:
            case gear_type.dredge:
            case gear_type.long_line:
            case gear_type.gill_net:
                // Adds a copy rather than the catalogue entry itself, with no capacity check,
                // unlike add_gear.
                gear_inventory.Add( new gear_data(data) );
            break;

            // singular install
            case gear_type.engine:

                // Every engine, including data itself when it is in the array, is unequipped
                // before the toggle, so for an engine in this array the toggle always ends
                // equipped.
                len = engine.Length;
                for(int i = 0;i < len;i ++){
                    engine[i].equipped = false;
                }
                data.equipped = !data.equipped;  
                load_engine();
            break;

            // toggles
            case gear_type.thruster:
            case gear_type.insurance:
            case gear_type.tow_service:
            case gear_type.scanner:
            case gear_type.sonar:
            case gear_type.gps:
                data.equipped = !data.equipped;
            break;
            case gear_type.paravene:
                secondary_rig_equipped = data.equipped = !data.equipped;
                if(secondary_rig_equipped){
                    secondary_rig = data;
                }
            break;

            // one of a kind
            case gear_type.davit:
            case gear_type.super_davit:


                // The same clear-then-toggle order means a davit found in extras always ends
                // equipped, and every other davit is unequipped.
                len = extras.Length;
                for(int i = 0;i < len;i ++){
                    if(extras[i].metadata_gear.type == gear_type.davit || extras[i].metadata_gear.type == gear_type.super_davit){
                        extras[i].equipped = false;
                        
                    }
                    
                }
                data.equipped = !data.equipped;
                
            break;

            
        }

        load();
    }

    /// <summary>
    /// Starts from cash_value. A gold-only boat first has cash_value overwritten with gold_value *
    /// 200, so 10 gold becomes 2000. The resale value of every unlocked rig, engine and extra is
    /// then added; traps are not counted.
    /// </summary>
    public float get_sale_value(){

        float sale_value = cash_value;
        if(gold_only){
            sale_value = cash_value = gold_value * 200;
        }
        int len = 0;
        if(rigs != null){
            len = rigs.Length;
            for(int i = 0;i < len;i ++){
                if(rigs[i].unlocked){
                    sale_value += rigs[i].profile.get_resale_value();
                }
            }
        }
        if(engine != null){
            len = engine.Length;
            for(int i = 0;i < len;i ++){
                if(engine[i].unlocked){
                    sale_value += engine[i].profile.get_resale_value();
                }
            }
        }
        if(extras != null){
            len = extras.Length;
            for(int i = 0;i < len;i ++){
                if(extras[i].unlocked){
                    sale_value += extras[i].profile.get_resale_value();
                }
            }
        }

        return sale_value;
    }

    /// <summary>
    /// Returns the index of the first locked entry. If every entry is unlocked, it returns the last
    /// index; an empty array gives -1.
    /// </summary>
    public int get_index_next( gear_data[] data ){
        int len = data.Length;
        int min_index = len - 1;
        
        for(int i = 0;i < len;i ++){
            if(!data[i].unlocked){
                min_index = i;
                break;
            }
        }

        return min_index;
    }
    
    /// <summary>
    /// Hides any previous rig pin, drops every engine to drag thrust, and parents the new pin to
    /// the boat at its origin, so the pin moves with the hull. It does not set dragging.
    /// </summary>
    public void load_rig_pin(pin p){
        
        if(rig_pin != null){
            rig_pin.gameObject.SetActive(false);
        }

        for(int i = 0;i < controller.engines.Count;i ++){
            controller.engines[i].maxThrust = engine_drag_force;
        }

        rig_pin = p;
        p.transform.SetParent(this.transform);
        rig_pin.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Unlike the rig pin, this one is not parented, so it stays where it was placed.
    /// </summary>
    public void load_longline_pin(pin p){
        if(longline_pin != null){
            longline_pin.gameObject.SetActive(false);
        }
        longline_pin = p;
    }

    /// <summary>
    /// Hides both active pins and drops the references. Neither pin is removed from pin_list.
    /// </summary>
    public void free_pins(){
        if(rig_pin != null){
            rig_pin.gameObject.SetActive(false);
        }
        if(longline_pin != null){
            longline_pin.gameObject.SetActive(false);
        }
        rig_pin = longline_pin = null;
        
    }

    /// <summary>
    /// Frees every deployed pin, empties the list, then hides the rig and longline pins.
    /// </summary>
    public void free_resources(){
        for(int i = 0;i < pin_list.Count;i ++){
            pin_list[i].free_resources();
        }
        pin_list.Clear();
        free_pins();
    }

    /// <summary>
    /// The index steps back after each removal, because remove_pin(pin) takes the entry out of
    /// pin_list and shifts the later pins down.
    /// </summary>
    public void remove_pin( gear_data data ){
        for(int i = 0;i < pin_list.Count;i ++){
            if( pin_list[i].gear_data == data ){
                remove_pin( pin_list[i] );
                i --;
            }
        }
    }

    /// <summary>
    /// Removes the pin and its child from both pin lists and frees them, with no gear returned to
    /// inventory and no message, unlike remove_pin.
    /// </summary>
    public void abandon_pin( pin pin ){
        for(int i = 0;i < pin_list.Count;i ++){
            if( pin_list[i] == pin ){
                
                if(pin_list[i].child != null){
                    pin_list[i].child.free_resources();
                    pickup_sensor.pin_list.Remove( pin_list[i].child );
                    pin_list.Remove(pin_list[i].child);
                }
                
                pin_list[i].free_resources();
                pickup_sensor.pin_list.Remove( pin_list[i] );
                pin_list.Remove(pin_list[i]);
                i --;
            }
        }
    }

    /// <summary>
    /// A pin whose gear still has health returns that same gear_data to gear_inventory, but only
    /// for traps, long lines and gill nets. Broken gear of type trap, net, dredge or gill net is
    /// taken out of the inventory, and the player is told. In both cases the pin and any child are
    /// freed and removed from both pin lists.
    /// </summary>
    public void remove_pin( pin pin ){
        if( pin.gear_data.health > 0 ){  
            switch( pin.gear_data.metadata_gear.type ){
                case gear_type.trap :
                case gear_type.long_line :
                case gear_type.gill_net :
                    gear_inventory.Add( pin.gear_data );
                break;
            }
        }else{
            
            switch( pin.gear_data.metadata_gear.type ){
                case gear_type.trap :
                case gear_type.net :
                case gear_type.dredge :
                case gear_type.gill_net :
                    gear_inventory.Remove( pin.gear_data );
                break;
            }
            ui_hud.instance.overlay.fade("GEAR BROKEN");
        }

        if(pin.child != null){
            pin.child.free_resources();
            pin_list.Remove(pin.child);
            pickup_sensor.pin_list.Remove( pin.child );
        }
        
        pin.free_resources();
        pin_list.Remove(pin);
        pickup_sensor.pin_list.Remove( pin );
    }

    /// <summary>
    /// Moves a pin's catch into the boat. The values are copied first, so the pin's own dictionary
    /// can be cleared afterwards without disturbing the loop.
    /// </summary>
    public void pick_up_pin( pin pin, float modifier, bool remove = true ){

        List<fish_data> clone = new List<fish_data>( pin.fish_inventory.Values );
        int len = clone.Count;
        int individual_yield = 0;
        int cache = 0;
        fish_data existing_fish; 
        for(int i = 0;i < len;i ++){
            // For example, quantity 40 with modifier 0.5 gives 20; FloorToInt drops any fraction.
            individual_yield = Mathf.FloorToInt( clone[i].quantity * modifier );
            string warning = string.Empty, broadcast = string.Empty, reason = string.Empty;

            Debug.Log("pick_up_pin(): " + clone[i].quantity + "_" + modifier );
            if(individual_yield == 0){
                broadcast = "The catch came up empty";
            }

            switch(clone[i].metadata.type){
                case fish_type.fish:
                    // The yield bonus is truncated to an int. A 5% bonus adds 1 to a yield of 20
                    // and nothing to a yield below 20.
                    individual_yield += (int)( individual_yield * bonus_yield_fish );
                    // The quota clamp runs before the storage clamp. For example, 21 fish with 90
                    // of 100 quota used trims to 10; with 195 of 200 storage used, that trims
                    // again to 5. The quota counter then advances by the 5 actually kept.
                    cache = current_fish_quota + individual_yield;
                    if(!perk_unlimited_fish_quota){
                        if(cache > fish_quota){
                            individual_yield -= (cache - fish_quota);
                            warning = "You have reached your fish quota. Excess fish have been dumped back. Wait for the quota to reset or upgrade your IFQ.";
                        }
                    }
                    cache = current_fish_value + individual_yield;
                    if(cache > fish_capacity){
                        individual_yield -= (cache - fish_capacity);
                        reason = "You have exceeded the max storage for this boat and excess fish have been returned to sea. Sell fish or upgrade your storage capacity.";
                    }
                    current_fish_quota += individual_yield;
                break;
                case fish_type.crustaceans:
                    individual_yield += (int)( individual_yield * bonus_yield_crustacean );
                    cache = current_crustacean_quota + individual_yield;
                    if(!perk_unlimited_crustacean_quota){
                        if(cache > crustacean_quota){
                            individual_yield -= (cache - crustacean_quota);
                            warning = "You have reached your crustacean quota and excess fish have been returned to sea. Wait for the quota to reset or upgrade your IFQ.";
                        }
                    }
                    cache = current_fish_value + individual_yield;
                    if(cache > fish_capacity){
                        individual_yield -= (cache - fish_capacity);
                        reason = "You have exceeded the max storage for this boat and excess fish have been returned to sea. Sell fish or upgrade your storage capacity.";
                    }
                    current_crustacean_quota += individual_yield;
                break;
                case fish_type.shellfish:
                    individual_yield += (int)( individual_yield * bonus_yield_shellfish );
                    cache = current_shellfish_quota + individual_yield;
                    if(!perk_unlimited_shellfish_quota){
                        if(cache > shellfish_quota){
                            individual_yield -= (cache - shellfish_quota);
                            warning = "You have reached your shellfish quota and excess fish have been returned to sea. Wait for the quota to reset or upgrade your IFQ.";
                        }
                    }
                    cache = current_fish_value + individual_yield;
                    if(cache > fish_capacity){
                        individual_yield -= (cache - fish_capacity);
                        reason = "You have exceeded the max storage for this boat and excess fish have been returned to sea. Sell fish or upgrade your storage capacity.";
                    }
                    current_shellfish_quota += individual_yield;
                break;
            }

            // A yield at or below zero stores nothing and records no career totals.
            if(individual_yield > 0){
                current_fish_value += individual_yield;
                fish_inventory.TryGetValue(clone[i].metadata.id, out existing_fish);
                if(existing_fish != null){
                    existing_fish.quantity += individual_yield;
                }else{
                    fish_inventory.Add(clone[i].metadata.id, new fish_data(clone[i].metadata, individual_yield));
                }

                CareerManager.instance.add(clone[i].metadata.id, individual_yield);
                switch(clone[i].metadata.type){
                    case fish_type.fish:
                        CareerManager.instance.add("total_fish_count", individual_yield);
                    break;
                    case fish_type.crustaceans:
                        CareerManager.instance.add("total_crustacean_count", individual_yield);
                    break;
                    case fish_type.shellfish:
                        CareerManager.instance.add("total_shellfish_count", individual_yield);
                    break;
                }

                // item was counted show overlay
                ui_hud.instance.overlay.queue(clone[i].metadata, individual_yield);
            }
            if(warning != string.Empty){
                ui_hud.instance.info_stripe.send_message(warning);
            }
            if(reason != string.Empty){
                ui_hud.instance.info_stripe.send_message(reason);
            }
        }
        // With remove false, a pin whose gear is broken is still removed. Otherwise the pin is
        // emptied and its trap payout is recomputed, so it starts fishing again.
        if( remove ){
            remove_pin(pin);
        }else{
            if(pin.gear_data.health == 0){
                remove_pin( pin );
            }else{
                pin.fish_inventory.Clear();
                ZoneManager.instance.calculate_trap_payout( pin );
            }
        }

        // The HUD inventory and payout overlay are refreshed once, after every species has been
        // processed.
        ui_hud.instance.boat_controls.load_inventory();
        ui_hud.instance.overlay.payout();

    }

    /// <summary>
    /// Stores a catch without a yield modifier, bonus, career stats or overlay. use_quota false
    /// skips only the quota clamp: storage still caps the amount, and the quota counter still
    /// advances. For example, 10 fish with 198 of 200 storage used stores 8 and adds 8 to
    /// current_fish_quota.
    /// </summary>
    public void add_fish( metadata metadata, int quantity, bool use_quota = true ){
        
        int cache = 0;
        fish_data existing_fish; 
        
            string warning = string.Empty, reason = string.Empty;
            switch(metadata.type){
                case fish_type.fish:
                    cache = current_fish_quota + quantity;
                    if(!perk_unlimited_fish_quota){
                        if(use_quota){
                            if(cache > fish_quota){
                                quantity -= (cache - fish_quota);
                                warning = "You have reached your fish quota. Excess fish have been dumped back. Wait for the quota to reset or upgrade your IFQ.";
                            }
                        }
                    }
                break;
                case fish_type.crustaceans:
                    cache = current_crustacean_quota + quantity;
                    if(!perk_unlimited_crustacean_quota){
                        if(use_quota){
                            if(cache > crustacean_quota){
                                quantity -= (cache - crustacean_quota);
                                warning = "You have reached your crustacean quota. Excess fish have been dumped back. Wait for the quota to reset or upgrade your IFQ.";
                            }
                        }
                    }
                break;
                case fish_type.shellfish:
                    cache = current_shellfish_quota + quantity;
                    if(!perk_unlimited_shellfish_quota){
                        if(use_quota){
                            if(cache > shellfish_quota){
                                quantity -= (cache - shellfish_quota);
                                warning = "You have reached your shellfish quota. Excess fish have been dumped back. Wait for the quota to reset or upgrade your IFQ.";
                            }
                        }
                    }
                break;
            }
            cache = current_fish_value + quantity;
            if(cache > fish_capacity){
                quantity -= (cache - fish_capacity);
                reason = "You have exceeded the max storage for this boat and excess fish have been returned to sea. Sell fish or upgrade your storage capacity.";
            }
            // The quota of the species' own type advances, as in pick_up_pin.
            switch(metadata.type){
                case fish_type.fish:
                    current_fish_quota += quantity;
                break;
                case fish_type.crustaceans:
                    current_crustacean_quota += quantity;
                break;
                case fish_type.shellfish:
                    current_shellfish_quota += quantity;
                break;
            }

            if(quantity > 0){
                current_fish_value += quantity;
                fish_inventory.TryGetValue(metadata.id, out existing_fish);
                if(existing_fish != null){
                    existing_fish.quantity += quantity;
                }else{
                    fish_inventory.Add(metadata.id, new fish_data(metadata, quantity));
                }
            }
            if(warning != string.Empty){
                ui_hud.instance.info_stripe.send_message(warning);
            }
            if(reason != string.Empty){
                ui_hud.instance.info_stripe.send_message(reason);
            }
    }

    /// <summary>
    /// Gear that needs no rig always fits. Otherwise it uses the same rule as prop selection in
    /// load_primary_rig: a micro dragger takes nets or dredges, and any other rig takes gear whose
    /// required_gear_type matches its type.
    /// </summary>
    public bool equipment_fit(gear_data gear){
        if( gear.profile.rig_required == false ){
            return true;
        }
        if( primary_rig_equipped == false ){
            return false;
        }
        if(primary_rig.metadata_gear.type == gear_type.rig_micro_dragger){
            switch(gear.metadata_gear.type){
                case gear_type.net:
                case gear_type.dredge:
                    return true;
                default:
                    return false;
            }
        }
        return ( primary_rig.metadata_gear.type == gear.metadata_gear.required_gear_type );
    }

    /// <summary>
    /// rig_pin is cleared before the pin is removed, so nothing sees a pin that is being torn down.
    /// Healthy gear returns to inventory, pickups are re-enabled, and full thrust is restored;
    /// dragging stays set.
    /// </summary>
    public void reset_rig_pin(){
        if(rig_pin != null){
            pin destory_pin = rig_pin;
            rig_pin = null;
            remove_pin( destory_pin );
            pickup_sensor.gameObject.SetActive(true);
        }
        drive();
    }

    /// <summary>
    /// Collects the full catch at modifier 1 and removes the pin, then ends dragging before
    /// restoring full thrust.
    /// </summary>
    public void flush_rig_pin(){
        if(rig_pin != null){
            pin destory_pin = rig_pin;
            rig_pin = null;
            pick_up_pin( destory_pin, 1, true );
            pickup_sensor.gameObject.SetActive(true);
        }
        dragging = false;
        drive();
    }

    /// <summary>
    /// Fills the tank to the current capacity and clears out_of_fuel. The impulse at the engine
    /// point, with scale 0, gives a mass-sized spark and a small upward kick.
    /// </summary>
    public void refuel(){
        current_fuel_capacity = fuel_capacity;
        out_of_fuel = false;

        impulse( pt_engine, 0 );

    }

    /// <summary>
    /// Health is restored before repair_engine, so the new breakdown distance uses full health.
    /// </summary>
    public void repair(){
        current_hull_health = 1;
        totaled = false;

        impulse( pt_engine, 0 );
        repair_engine();
    }

    /// <summary>
    /// Rebuilds current_fish_value from the inventory quantities. Call it after removing entries,
    /// so the storage count matches the dictionary.
    /// </summary>
    public void flush_inventory(){
        current_fish_value = 0;
        List<fish_data> values = new List<fish_data>( fish_inventory.Values ); 
        for(int i = 0,len = values.Count;i < len;i ++){
            current_fish_value += values[i].quantity;
        }
    }

    /// <summary>
    /// Acts only when this exact fish_data is stored. It removes the entry by species id, subtracts
    /// its quantity from that type's quota counter so the dumped catch frees quota, and then
    /// recounts storage.
    /// </summary>
    public void dump_fish( fish_data data ){
        if( fish_inventory.ContainsValue( data ) ){
            fish_inventory.Remove(data.metadata.id);
            switch(data.metadata.type){
                case fish_type.fish:
                    current_fish_quota -= data.quantity;
                break;
                case fish_type.crustaceans:
                    current_crustacean_quota -= data.quantity;
                break;
                case fish_type.shellfish:
                    current_shellfish_quota -= data.quantity;
                break;
            }
            flush_inventory();
        }
    }

    /// <summary>
    /// Searches outward by distance. Each pass picks the nearest unlocked marina farther than the
    /// one tried last, and docks at its first unlocked, empty boat point, then saves. For example,
    /// with marinas at 100, 300 and 500, a full marina at 100 leads to the one at 300 next. If a
    /// pass finds no qualifying marina, index keeps its last value and that marina is checked
    /// again. If no point is free in any pass, nothing happens.
    /// </summary>
    public void tow(){
        float min_dist = Mathf.Infinity;
        float last_dist = 0;
        float cache_dist = 0;
        int index = 0;
        int len = DataManager.instance.marina_list.Length;
        int points_len = 0;
        int inner_len = len;

        for(int i = 0;i < len;i ++){
            if(DataManager.instance.marina_list[i].locked == false){
                inner_len ++;
            }
        }
        int inner_index = 0;
        // The pass limit is the marina count plus the number of unlocked marinas, since inner_len
        // starts at len and grows once per unlocked marina.
        while(inner_index < inner_len){
            for(int i = 0;i < len;i ++){
                if(DataManager.instance.marina_list[i].locked == false){
                    cache_dist = Vector3.Distance(DataManager.instance.marina_list[i].transform.position, transform.position);
                    if(cache_dist < min_dist && last_dist < cache_dist){
                        index = i;
                        min_dist = cache_dist;
                    }
                }
            }
            points_len = DataManager.instance.marina_list[index].boat_points.Length;
            for(int i = 0;i < points_len;i ++){
                if( !DataManager.instance.marina_list[index].boat_points[i].locked 
                    && DataManager.instance.marina_list[index].boat_points[i].boat == null ){
                        DataManager.instance.marina_list[index].boat_points[i].dock();
                        SaveManager.instance.save_user_data();
                        return;
                }
            }
            inner_index++;
            last_dist = min_dist;
            min_dist = Mathf.Infinity;
        }
    }

    /// <summary>
    /// Returns the nearest unlocked marina within 40000 units, or null if none is that close.
    /// </summary>
    public marina find_closest_marina(){
        int len = DataManager.instance.marina_list.Length;
        int inner_len = len;
        for(int i = 0;i < len;i ++){
            if(!DataManager.instance.marina_list[i].locked){
                inner_len ++;
            }
        }
        int index = -1;
        float cache_dist = 0;
        float min_dist = 40000;
        for(int i = 0;i < len;i ++){
            if(!DataManager.instance.marina_list[i].locked){
                cache_dist = Vector3.Distance(DataManager.instance.marina_list[i].transform.position, transform.position);
                if(cache_dist < min_dist){
                    index = i;
                    min_dist = cache_dist;
                }
            }
        }
        if(index == -1){
            return null;
        }
        return DataManager.instance.marina_list[index];
    }

    /// <summary>
    /// Accepts the gear only if its storage_cost fits in the remaining capacity; for example, a
    /// cost of 3 with 18 of 20 used is refused. The stored copy is repaired before it is added, and
    /// the totals are recomputed.
    /// </summary>
    public bool add_gear( gear_data data ){
        if( data.profile.storage_cost + current_gear_value <= gear_capacity ){
            gear_data gd = new gear_data(data);
            gd.repair();
            gear_inventory.Add(gd);
            calculate_gear();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Matches by reference and recomputes the gear totals only when something was actually
    /// removed.
    /// </summary>
    public void remove_gear( gear_data data ){
        if( gear_inventory.Contains( data ) ){
            gear_inventory.Remove( data );
            calculate_gear();
        }
    }

    /// <summary>
    /// Runs the rope reset as a coroutine, so it can wait one physics step.
    /// </summary>
    public void reset_ropes(){
        StartCoroutine(reset_ropes_routine());
    }
    /// <summary>
    /// The ropes are disabled and the rigs reloaded, then one fixed update passes before the ropes
    /// are turned back on. Re-enabling checks the rig references rather than the equipped flags.
    /// </summary>
    public IEnumerator reset_ropes_routine(){
        if(primary_rig_equipped){
            GameManager.instance.rope_rig_primary_left.rope.enabled = false;
            GameManager.instance.rope_rig_primary_right.rope.enabled = false;
            primary_rig.rig.load( primary_rig );
        }
        if(secondary_rig_equipped){
            GameManager.instance.rope_rig_secondary_left.rope.enabled = false;
            GameManager.instance.rope_rig_secondary_right.rope.enabled = false;
            secondary_rig.rig.load( secondary_rig );
        }
        
        yield return new WaitForFixedUpdate();
        
        if(primary_rig != null){
            GameManager.instance.rope_rig_primary_left.rope.enabled = true;
            GameManager.instance.rope_rig_primary_right.rope.enabled = true;
        }
        if(secondary_rig != null){
            GameManager.instance.rope_rig_secondary_left.rope.enabled = true;
            GameManager.instance.rope_rig_secondary_right.rope.enabled = true;
        }
    }

    /// <summary>
    /// Resets both equipped rigs and removes any longline pin, hiding the drop-line button.
    /// </summary>
    public void reset_rigs(){
        if(primary_rig_equipped){
            primary_rig.rig.Reset();
        }
        if(secondary_rig_equipped){
            secondary_rig.rig.Reset();
        }
        if(longline_pin != null){
            ui_hud.instance.boat_controls.drop_line.SetActive(false);
            remove_pin(longline_pin);
        }
    }

    public void turn_off_ropes(){
        if(primary_rig_equipped){
            primary_rig.rig.turn_off_rope();
        }
        if(secondary_rig_equipped){
            secondary_rig.rig.turn_off_rope();
        }
    }

    /// <summary>
    /// Calls super_soak on every deployed pin.
    /// </summary>
    public void super_soak_pins(){
        for(int i = 0;i < pin_list.Count;i ++){
                    
            pin_list[i].super_soak();
        }
    }

    /// <summary>
    /// A null transform falls back to impulse_point. Scale 0 sizes the spark by the fourth root of
    /// the mass divided by 3, so a mass of 81 gives a scale of 1. The upward impulse is 0.25 *
    /// mass, applied at the point, so its effect does not depend on how heavy the boat is.
    /// </summary>
    public void impulse( Transform t, float scale_override = 0f ){
        if(t == null){
            t = impulse_point;
        }
        if(scale_override == 0){
            ObjectManager.instance.sparkFX.transform.localScale =  Vector3.one * ( Mathf.Sqrt( Mathf.Sqrt(rb.mass) ) / (3f) ) ;
        }else{
            ObjectManager.instance.sparkFX.transform.localScale = Vector3.one * scale_override;
        }
        
        ObjectManager.instance.sparkFX.transform.position = t.transform.position;
        ObjectManager.instance.sparkFX.Play();

        rb.AddForceAtPosition( Vector3.up * 0.25f * rb.mass , t.transform.position , ForceMode.Impulse );
    }

    /// <summary>
    /// Rebuilds the floating markers for the deployed pins. The previous floaters are deactivated
    /// and forgotten first. Traps get trap floaters; long lines and gill nets get longline
    /// floaters, with one more for a child pin. Other types get none. Each marker is placed under
    /// the shared pins container at its pin's position and recorded in DataManager.floaters, so the
    /// next call can clear it.
    /// </summary>
    public void load_pins(){
        int len = DataManager.instance.floaters.Count;
        for(int i = 0;i < len;i ++){
            DataManager.instance.floaters[i].SetActive(false);
        }
        DataManager.instance.floaters.Clear();
        len = pin_list.Count;
        prop p;
        prop p_child;
        for(int i = 0;i < len;i ++){
            p = null;
            p_child = null;
            switch(pin_list[i].gear_data.metadata_gear.type){
                case gear_type.trap:
                    p = ObjectManager.instance.floater_trap.GetPooledObject().GetComponent<prop>();
                    if(pin_list[i].child != null){
                        p_child = ObjectManager.instance.floater_trap.GetPooledObject().GetComponent<prop>();
                    }
                break;
                case gear_type.long_line:
                    p = ObjectManager.instance.floater_longline.GetPooledObject().GetComponent<prop>();
                    if(pin_list[i].child != null){
                        p_child = ObjectManager.instance.floater_longline.GetPooledObject().GetComponent<prop>();
                    
                    }
                break;
                case gear_type.gill_net:
                    p = ObjectManager.instance.floater_longline.GetPooledObject().GetComponent<prop>();
                    if(pin_list[i].child != null){
                        p_child = ObjectManager.instance.floater_longline.GetPooledObject().GetComponent<prop>();
                    
                    }
                break;
            }
            if( p != null ){
                pin_list[i].prop = p;
                p.transform.SetParent( GameManager.instance.pins.transform );
                p.transform.position = pin_list[i].transform.position;
                DataManager.instance.floaters.Add( p.gameObject );
            }
            if( p_child != null ){
                pin_list[i].child.prop = p_child;
                p_child.transform.SetParent( GameManager.instance.pins.transform );
                p_child.transform.position = pin_list[i].child.transform.position;
                DataManager.instance.floaters.Add( p_child.gameObject );
            }
        }
        
    }

}
