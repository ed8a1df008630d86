/*
 * Keeps every fish zone in the scene grouped by species id and answers gameplay queries by casting
 * rays straight down from 100 units above a point onto colliders in mask. Awake creates the empty
 * map and load_metadata fills it from the children of zones, so load_metadata must run after Awake
 * and after DataManager has its fish dictionary. Visibility, restock, deplete and surge calls walk
 * these groups. The payout routines for nets, dredges, longlines and traps, the handline grab_fish
 * and the sonar ping all hit-test the zones under a position. They weigh each zone by its hotspot
 * proximity, and most of them take fish from its stock.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class ZoneManager : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Set by each Awake, so callers reach whichever ZoneManager woke last.
    /// </summary>
    public static ZoneManager instance;

    /// <summary>
    /// Parent whose direct children are species groups; each child's name becomes a key in
    /// fish_zones.
    /// </summary>
    public GameObject zones;
    /// <summary>
    /// Maps a species id to the zones under that group; it is null before Awake and empty until
    /// load_metadata runs.
    /// </summary>
    public Dictionary<string, List<zone>> fish_zones;

    /// <summary>
    /// Layers that every downward ray tests; each collider hit on them must carry a zone, since the
    /// hit loops read zone.metadata without a null check.
    /// </summary>
    public LayerMask mask;
    public void Awake()
    {
        instance = this;
        fish_zones = new Dictionary<string, List<zone>>();
    }
    #endregion
    /// <summary>
    /// Recolors each zone of the species before enabling its renderer, so it appears with current
    /// colors; an unknown id leaves zone_list null and nothing happens.
    /// </summary>
    public void show_visibility(string id)
    {
        List<zone> zone_list = null;
        fish_zones.TryGetValue(id,out zone_list);
        int count=0;
        if(zone_list!=null){
            count = zone_list.Count;
            for(int i=0;i<count;i++){
                zone_list[i].update_zone_color();
                zone_list[i].mesh_renderer.enabled=true;
            }
        }
    }

    /// <summary>
    /// Turns off the renderers for one species; unknown ids do nothing.
    /// </summary>
    public void hide_visibility(string id)
    {
        List<zone> zone_list = null;
        fish_zones.TryGetValue(id,out zone_list);
        int count=0;
        if(zone_list!=null){
            count = zone_list.Count;
            for(int i=0;i<count;i++){
                zone_list[i].mesh_renderer.enabled=false;
            }
        }
    }

    /// <summary>
    /// Hides every zone of every species; it never turns any renderer on.
    /// </summary>
    public void toggle_hide_all()
    {   
        List<List<zone>> zone_groups = new List<List<zone>>(fish_zones.Values);
        int count = zone_groups.Count;
        int group_size = 0;
        for(int i=0;i<count;i++){
            group_size = zone_groups[i].Count;
            for(int j=0;j<group_size;j++){
                zone_groups[i][j].mesh_renderer.enabled=false;
            }
        }
    }
    /// <summary>
    /// Builds fish_zones: each active zone beneath a direct child of zones gets that species'
    /// metadata and is listed under the child's name. If the name is missing from DataManager's
    /// fish dictionary, TryGetValue sets data to null and those zones receive null metadata.
    /// </summary>
    public void load_metadata()
    {
        zone[] zones_array = null;
        int zone_count=0;
        metadata data = null;

        foreach(Transform t in zones.transform)
        {
            zones_array = t.GetComponentsInChildren<zone>();
            zone_count = zones_array.Length;
            List<zone> zones_list = new List<zone>();
            for(int i=0;i<zone_count;i++){
                DataManager.instance.fish_dictionary.TryGetValue(t.name, out data);
                zones_array[i].metadata = data;
                zones_array[i].load_metadata();
                zones_list.Add(zones_array[i]);
                
            }
            // Dictionary.Add throws ArgumentException on a key already present, so two children
            // with the same name, or a second call, raise it.
            fish_zones.Add(t.name,zones_list);
        }
    }

    /// <summary>
    /// Passes restore_count to every zone's own reset_counters.
    /// </summary>
    public void reset_counters(int restore_count)
    {
        List<List<zone>> zone_groups = new List<List<zone>>(fish_zones.Values);
        int count = zone_groups.Count;
        int group_size = 0;
        for(int i=0;i<count;i++){
            group_size = zone_groups[i].Count;
            for(int j=0;j<group_size;j++){
                zone_groups[i][j].reset_counters(restore_count);
            }
        }
    }

    /// <summary>
    /// Asks every zone in every group to deplete itself.
    /// </summary>
    public void deplete_population(){
        List<List<zone>> zone_groups = new List<List<zone>>(fish_zones.Values);
        int count = zone_groups.Count;
        int group_size = 0;
        for(int i=0;i<count;i++){
            group_size = zone_groups[i].Count;
            for(int j=0;j<group_size;j++){
                zone_groups[i][j].deplete();
            }
        }
    }
    /// <summary>
    /// Same walk as reset_counters, with a fixed restore count of 3.
    /// </summary>
    public void restock_population(){
        List<List<zone>> zone_groups = new List<List<zone>>(fish_zones.Values);
        int count = zone_groups.Count;
        int group_size = 0;
        for(int i=0;i<count;i++){
            group_size = zone_groups[i].Count;
            for(int j=0;j<group_size;j++){
                zone_groups[i][j].reset_counters(3);
            }
        }
    }

    /// <summary>
    /// Surges only the zones filed under data.id; an id with no group is ignored.
    /// </summary>
    public void surge_population(metadata data){
        List<zone> zones; 
        fish_zones.TryGetValue(data.id, out zones);

        int count = 0;
        if(zones!=null){
            count = zones.Count;
            for(int i=0;i<count;i++){
                zones[i].surge();
            }
        }

    }

    #region Payout
    /// <summary>
    /// Picks the payout routine by gear type; nets and dredges share the rig routine. Gear types
    /// not listed get no payout and keep their drop time.
    /// </summary>
    public void payout(pin pin)
    {
        switch (pin.gear_data.metadata_gear.type)
        {
            case gear_type.net:
            case gear_type.dredge:
                calculate_rig_payout(pin);
                break;
            case gear_type.long_line:
                calculate_longline_payout(pin);
                break;
            case gear_type.trap:
                calculate_trap_payout(pin);
            break;
        }
        
    }
    /// <summary>
    /// Wears the trap, then pays each matching zone under it proximity times max_payout times the
    /// zone's conversion rate. That amount is floored at 24 percent of the full value and passed
    /// through extract_fish. Example: max_payout 100, rate 1 and proximity 0.1 give 10, which is
    /// raised to 24.
    /// </summary>
    public void calculate_trap_payout(pin pin)
    {
        pin.gear_data.deteriorate();
        pin.super_soaked = false;
        RaycastHit[] hits;
        // Starting 100 units above the pin lets the ray reach zone colliders up to that height; it
        // runs on without limit and returns every hit.
        Vector3 position = pin.transform.position + Vector3.up * 100;
        zone zone = null;
        int hits_count=0;
        float proximity=0;
        int payout=0;
        int min_payout=0;
        hits = Physics.RaycastAll(position, Vector3.down, Mathf.Infinity, mask);
        hits_count = hits.Length;
        Debug.Log("hits: "+hits_count);
        for(int i=0;i<hits_count;i++){
            zone = hits[i].collider.GetComponent<zone>();
            

            // Only zones whose metadata accepts this gear pay out; other zones under the pin are
            // skipped.
            if(zone.metadata.match_trap(pin.gear_data)){
                proximity = zone.calculate_hotspot_proximity(pin.transform.position);
                Debug.Log("proximity: "+proximity);
                payout = (int)(proximity*pin.max_payout*zone.metadata.payout_conversion_rate);
                min_payout = (int)(0.24f*pin.max_payout*zone.metadata.payout_conversion_rate);
                payout = Mathf.Max(min_payout, payout);
                // From here on, the value extract_fish returns replaces the requested amount, and
                // only a positive result is added to the pin.
                payout = zone.extract_fish(payout);
                
                Debug.Log("payout: "+payout);
                if(payout>0){
                    pin.add_fish(zone.metadata.id,payout);
                }
                
            }

        }
        // Restarts the soak clock after every haul, even an empty one.
        pin.drop_time = System.DateTime.Now;

    }
    /// <summary>
    /// Samples the line between the child pin and the pin in 25-unit stretches, wears the gear at
    /// both ends and credits the same fish to both pins.
    /// </summary>
    public void calculate_longline_payout(pin pin)
    {
        pin.gear_data.deteriorate();
        pin.child.gear_data.deteriorate();
        RaycastHit[] hits;
        zone zone = null;
        int hits_count=0;
        // Only whole stretches count: an 80-unit line gives 3 samples, at 12.5, 37.5 and 62.5
        // units from the child, and a line under 25 units gives none.
        int line_count = Mathf.FloorToInt( Vector3.Distance(pin.transform.position, pin.child.transform.position)/25f );
        Debug.Log("Line Count: "+line_count);
        float proximity=0;
        int payout=0;
        int min_payout=0;
        // Each sample moves two half steps, so samples fall at the middle of each 25-unit stretch.
        // y is cleared after scaling, so on a slope each step moves less than 12.5 units
        // horizontally.
        Vector3 dir = (pin.transform.position - pin.child.transform.position).normalized*12.5f;
        dir.y = 0;
        // Sampling starts at the child end, 100 units up.
        Vector3 position = pin.child.transform.position + Vector3.up * 100;
        Debug.Log(pin.transform.position);
        // The gear's yield for one 25-unit stretch: max_yield 40 with flag_int 100 gives 10 per
        // sample.
        int interval_payout = (int)(pin.gear_data.profile.max_yield*(25f/pin.gear_data.profile.flag_int));
        float bait_mod = 1f;
        for(int i=0;i<line_count;i++){

            position += dir;
            hits = Physics.RaycastAll(position, Vector3.down, Mathf.Infinity, mask);
            hits_count = hits.Length;
            Debug.Log("Count: "+hits_count);
            for(int j=0;j<hits_count;j++){
                zone = hits[j].collider.GetComponent<zone>();
                
                if(zone.metadata.match_trap(pin.gear_data)){
                    bait_mod = zone.metadata.bait_modifier(pin.gear_data);
                    // Proximity is measured at the sample point lowered by 100, which puts it at
                    // the child's height.
                    proximity = zone.calculate_hotspot_proximity(position - Vector3.up * 100);
                    Debug.Log("proximity: "+proximity);
                    // Bait scales the payout but not the 0.1618 floor, so poor bait still earns
                    // the floor. Example: interval 10, rate 1, proximity 0.5 and bait 0.5 give 2;
                    // the floor is (int)1.618, which is 1.
                    payout = (int)(proximity*interval_payout*zone.metadata.payout_conversion_rate*bait_mod);
                    min_payout = (int)(0.1618f*interval_payout*zone.metadata.payout_conversion_rate);
                    payout = Mathf.Max(min_payout, payout);
                    Debug.Log("payout (min): "+payout);
                    payout = zone.extract_fish(payout);
                    
                    Debug.Log("payout (zone): "+payout);
                    if(payout>0){
                        pin.add_fish(zone.metadata.id, payout);
                        // Both ends record the catch, so it shows on each pin.
                        pin.child.add_fish(zone.metadata.id,payout);
                    }
                    Debug.Log("payout: "+payout);
                }
            }
            position += dir; 

        }
        // Both pins restart their soak clocks together.
        pin.drop_time = pin.child.drop_time = System.DateTime.Now;
    }
    /// <summary>
    /// Nets and dredges get no gear wear and no conversion rate; each matching zone pays proximity
    /// times max_interval_payout. The floor is rounded up, so it is at least 1 whenever
    /// max_interval_payout is positive. Example: 10 with proximity 0.1 gives 1, raised to
    /// ceil(1.618), which is 2.
    /// </summary>
    public void calculate_rig_payout(pin pin)
    {   

        RaycastHit[] hits;
        Vector3 position = pin.transform.position + Vector3.up * 100;
        zone zone = null;
        int hits_count=0;
        float proximity=0;
        int payout=0;
        int min_payout=0;
        hits = Physics.RaycastAll(position, Vector3.down, Mathf.Infinity, mask);
        hits_count = hits.Length;
        
        for(int i=0;i<hits_count;i++){
            zone = hits[i].collider.GetComponent<zone>();
            

            if(zone.metadata.match_trap(pin.gear_data)){
                proximity = zone.calculate_hotspot_proximity(pin.transform.position);
                Debug.Log(zone.metadata.name);
                Debug.Log("proximity: "+proximity);
                payout = (int)(proximity*pin.max_interval_payout);
                min_payout = Mathf.CeilToInt(0.1618f*pin.max_interval_payout);
                Debug.Log("max_interval_payout: "+pin.max_interval_payout);
                payout = Mathf.Max(min_payout, payout);
                payout = zone.extract_fish(payout);
                
                if(payout>0){
                    pin.add_fish(zone.metadata.id,payout);
                }
                Debug.Log("2payout: "+payout);
                
            }

        }
        // The scanner shows the pin's running total, including this haul, as a fraction of
        // max_payout.
        ui_hud.instance.boat_controls.target_scanner_value = ((float)pin.total)/((float)pin.max_payout);

        pin.drop_time = System.DateTime.Now;
    }
    #endregion

    /// <summary>
    /// Handline catch: picks one zone at random among those under position whose metadata accepts
    /// the depth, fills data through generate_fish and returns true. It returns false only when no
    /// zone qualifies.
    /// </summary>
    public bool grab_fish(Vector3 position, depth_profile depth, handline_fishing_data data)
    {
        RaycastHit[] hits;
        Vector3 ray_origin = position + Vector3.up * 100;
        zone zone = null;
        int hits_count=0;
        float proximity=0;
        bool has_caught_fish = false;
        hits = Physics.RaycastAll(ray_origin, Vector3.down, Mathf.Infinity, mask);
        hits_count = hits.Length;
        
        List<zone> eligible_zones = new List<zone>();

        for(int i=0;i<hits_count;i++){
            zone = hits[i].collider.GetComponent<zone>();
            
            if(zone.metadata.match_tackle(depth)){

                eligible_zones.Add(zone);
                
            }
        }
        hits_count = eligible_zones.Count;
        if(hits_count>0){
            // Random.Range with int bounds excludes the upper bound, so each eligible zone can be
            // picked.
            zone = eligible_zones[UnityEngine.Random.Range(0,hits_count)];

            // An empty zone still yields a fish, but at a low random proximity of 0 to 0.25 and
            // without touching the stock.
            if(zone.current_amount==0){
                proximity = UnityEngine.Random.Range(0f,0.25f);
                zone.metadata.generate_fish(proximity, data);
                has_caught_fish = true;
            }
            else{

                proximity = zone.calculate_hotspot_proximity(position);
                // A point with no positive proximity gets the same low random proximity as an
                // empty zone.
                if(proximity<=0) proximity = UnityEngine.Random.Range(0f,0.25f);
                zone.metadata.generate_fish(proximity, data);
                has_caught_fish = true;
                // The catch's weight comes off the stock, which stops at 0.
                if(zone.current_amount-data.weight<0){
                    zone.current_amount = 0;
                }
                else{
                    // Whole units come off: a stock of 5 and weight 2.3 leave 2, while a stock of
                    // 2 with that weight clamps to 0.
                    zone.current_amount -= Mathf.CeilToInt(data.weight);
                }
            }
            
        }
        return has_caught_fish;

    }
    /// <summary>
    /// For each stocked fish, crustacean or shellfish zone under the boat with positive proximity,
    /// sets a level from 1 to 3 by proximity band and keeps the highest level per layer. Fish go to
    /// top, mid or bottom by depth; crustaceans and shellfish go to the mud layer. Each layer then
    /// shows that many of its three indicators.
    /// </summary>
    public void ping_sonar()
    {
        RaycastHit[] hits;
        Vector3 position = GameManager.instance.current_boat.transform.position + Vector3.up * 100;
        zone zone = null;
        int hits_count=0;
        float proximity=0;
        Debug.Log("hits: "+hits_count);
        hits = Physics.RaycastAll(position, Vector3.down, Mathf.Infinity, mask);
        hits_count = hits.Length;
        int level_top = 0;
        int level_mid = 0;
        int level_bottom = 0;
        int level_bottom_mud = 0;

        for(int i=0;i<hits_count;i++){
            zone = hits[i].collider.GetComponent<zone>();
            
            if(zone.metadata.type==fish_type.fish || zone.metadata.type==fish_type.crustaceans || zone.metadata.type==fish_type.shellfish){
                if(zone.current_amount>0){
                    proximity = zone.calculate_hotspot_proximity(GameManager.instance.current_boat.transform.position);

                    Debug.Log("proximity: "+proximity);
                    if(proximity>0)
                    {
                        // Above 0 and under 0.33 is level 1, under 0.66 is level 2, and anything
                        // higher is level 3.
                        if(proximity<(1.00*0.33))
                        {
                            if(zone.metadata.type==fish_type.fish)
                            {
                                // Depth values outside these three cases add nothing.
                                switch (zone.metadata.depth)
                                {
                                    case depth_profile.top:
                                        
                                        level_top = Mathf.Max(level_top,1);
                                        break;
                                    case depth_profile.mid:
                                        
                                        level_mid = Mathf.Max(level_mid,1);
                                        break;
                                    case depth_profile.bottom:
                                        level_bottom = Mathf.Max(level_bottom,1);
                                        break;
                                }
                            }
                            else{
                                level_bottom_mud = Mathf.Max(level_bottom_mud,1);
                            }
                        }
                        else if(proximity<(1.00*0.66))
                        {
                            if(zone.metadata.type==fish_type.fish)
                            {
                                switch (zone.metadata.depth)
                                {
                                    case depth_profile.top:
                                        
                                        level_top = Mathf.Max(level_top,2);
                                        break;
                                    case depth_profile.mid:
                                        
                                        level_mid = Mathf.Max(level_mid,2);
                                        break;
                                    case depth_profile.bottom:
                                        level_bottom = Mathf.Max(level_bottom,2);
                                        break;
                                }
                            }
                            else{
                                level_bottom_mud = Mathf.Max(level_bottom_mud,2);
                            }
                        }
                        else
                        {
                            if(zone.metadata.type==fish_type.fish)
                            {
                                switch (zone.metadata.depth)
                                {
                                    case depth_profile.top:
                                        
                                        level_top = Mathf.Max(level_top,3);
                                        break;
                                    case depth_profile.mid:
                                        
                                        level_mid = Mathf.Max(level_mid,3);
                                        break;
                                    case depth_profile.bottom:
                                        level_bottom = Mathf.Max(level_bottom,3);
                                        break;
                                }
                            }
                            else{
                                level_bottom_mud = Mathf.Max(level_bottom_mud,3);
                            }
                        }
                        
                    }
                }
            }
        }
        // Level n turns on the first n indicators and restarts their ping clip from time 0; for
        // example, level 2 shows indicators 0 and 1 and hides 2.
        for(int i=0;i<3;i++){
            if(i<level_bottom){
                ui_hud.instance.boat_controls.sonar_fish_bottom[i].gameObject.SetActive(true);
                ui_hud.instance.boat_controls.sonar_fish_bottom[i].Play("ping",0,0f);
            }
            else{
                ui_hud.instance.boat_controls.sonar_fish_bottom[i].gameObject.SetActive(false);
            }
        }
        for(int i=0;i<3;i++){
            if(i<level_mid){
                ui_hud.instance.boat_controls.sonar_fish_mid[i].gameObject.SetActive(true);
                ui_hud.instance.boat_controls.sonar_fish_mid[i].Play("ping",0,0f);
            }
            else{
                ui_hud.instance.boat_controls.sonar_fish_mid[i].gameObject.SetActive(false);
            }
        }
        for(int i=0;i<3;i++){
            if(i<level_top){
                ui_hud.instance.boat_controls.sonar_fish_top[i].gameObject.SetActive(true);
                ui_hud.instance.boat_controls.sonar_fish_top[i].Play("ping",0,0f);
            }
            else{
                ui_hud.instance.boat_controls.sonar_fish_top[i].gameObject.SetActive(false);
            }
        }
         for(int i=0;i<3;i++){
            if(i<level_bottom_mud){
                ui_hud.instance.boat_controls.sonar_mud[i].gameObject.SetActive(true);
                ui_hud.instance.boat_controls.sonar_mud[i].Play("ping",0,0f);
            }
            else{
                ui_hud.instance.boat_controls.sonar_mud[i].gameObject.SetActive(false);
            }
        }
        // The sound plays only when something was found, but the timer below is set on every ping.
        if(level_top>0 || level_mid>0 || level_bottom>0 || level_bottom_mud>0){
            AudioManager.instance.Play("fx_sonar");
        }
        ui_hud.instance.boat_controls.sonar_timer = 2f;
    }
}
