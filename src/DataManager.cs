/*
 * Collects the game's props, fish and gear metadata, shop boats, marinas, ports and engine
 * profiles into lists and name-keyed dictionaries, and switches groups of scene objects on and
 * off. Awake only allocates the collections and publishes the static instance, so load_metadata
 * must run after it, and only once, because each dictionary Add throws on a key it already holds.
 * load_world_references fills the terrain lists that turn_on_terrain_colliders and
 * reset_terrain_objects toggle in opposite directions. pack_boats and unpack_boats move the owned
 * boats that are not stored between GameManager's boat and boat_group transforms.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DataManager : MonoBehaviour{
/// <summary>
/// Assigned as the last step of Awake, so code that reads it before this component's Awake has run
/// gets null.
/// </summary>
public static DataManager instance;

public void Awake(){

props = new List<prop>();

fish_list = new List<metadata>();
fish_dictionary = new Dictionary<string, metadata>();

gear_list = new List<metadata_gear>();
gear_dictionary = new Dictionary<string, metadata_gear>();

boat_dictionary = new Dictionary<string, boat>();
exclusive_boat_list = new List<boat>();

floaters = new List<GameObject>();

fish = new List<metadata>();
crustaceans = new List<metadata>();
shellfish = new List<metadata>();

marina_dictionary = new Dictionary<string, marina>();

engine_dictionary = new Dictionary<string, engine_profile>();
cull_sensors_list = new List<cull_sensor>();

owned_boats = new List<boat>();


boat_list = new List<boat>();

instance = this;
}

public void load_metadata(){

foreach(Transform a in GameManager.instance.cull_sensors.transform){
cull_sensors_list.Add(a.GetComponent<cull_sensor>());}

foreach(Transform a in GameManager.instance.shop.transform){
boat_list.Add(a.GetComponent<boat>());}


prop_dictionary = new Dictionary<string, prop>();

prop p = null;

foreach(Transform a in GameManager.instance.props.transform){
p = a.GetComponent<prop>();
if(p != null){
p.generate_secondary();
p.unload();
// Keyed by GameObject name, so two props with the same name throw here and stop the rest of
// loading.
prop_dictionary.Add(p.name, p);
props.Add(p);}}


Object[] o = null;

// Every metadata asset under a Resources folder named metadata is loaded, and its key is the asset
// name.
o = Resources.LoadAll("metadata", typeof(metadata));
int l = o.Length;

metadata m = null;

for(int i=0;i<l;i++){
m = (metadata)o[i];
m.load_metadata();
fish_list.Add(m);
m.id = o[i].name;
fish_dictionary.Add(m.id, m);}

o = Resources.LoadAll("metadata_gear", typeof(metadata_gear));
l = o.Length;

metadata_gear g = null;

for(int i=0;i<l;i++){
g = (metadata_gear) o[i];
gear_list.Add(g);
gear_dictionary.Add(g.name, g);}

//assign fish into categories

l = fish_list.Count;

for(int i=0;i<l;i++){

// An entry whose type matches none of these three cases stays in fish_list and fish_dictionary but
// goes into no category list.
switch(fish_list[i].type){

case fish_type.fish:
fish.Add(fish_list[i]);
break;

case fish_type.crustaceans:
crustaceans.Add(fish_list[i]);
break;

case fish_type.shellfish:
shellfish.Add(fish_list[i]);
break;

}
}

ui_hud.instance.map_menu.load_charts();
ZoneManager.instance.load_metadata();

l = marina_list.Length;
for(int i=0;i<l;i++){
marina_list[i].load_data();
marina_list[i].load_metadata();
marina_dictionary.Add(marina_list[i].name, marina_list[i]);}

l = port_list.Length;
for(int i=0;i<l;i++){
port_list[i].load_data();
port_list[i].load_metadata();
// Ports share marina_dictionary with marinas, so a port named like a marina throws on this Add.
marina_dictionary.Add(port_list[i].name, port_list[i]);}

l = boat_list.Count;
for(int i=0;i<l;i++){
boat_list[i].load_local_references();
// Chest-only boats are listed separately and still also go into boat_dictionary.
if(boat_list[i].chest_only){
exclusive_boat_list.Add(boat_list[i]);}
boat_dictionary.Add(boat_list[i].name, boat_list[i]);}


l = engine_profiles.Length;
for(int i=0;i<l;i++){
engine_dictionary.Add(engine_profiles[i].id, engine_profiles[i]);}

}
/// <summary>
/// Each Terrain directly under the world object is recorded, and so are its direct children; world
/// children without a Terrain are skipped.
/// </summary>
public void load_world_references(){
foreach(Transform a in GameManager.instance.world.transform){
Terrain t = a.GetComponent<Terrain>();
if(t != null){
terrain_list.Add(t);
foreach(Transform b in a){
terrain_objects.Add(b.gameObject);

}}}}

public void enable_dock_sensors(){

int l = marina_list.Length;

for(int i=0;i<l;i++){

marina_list[i].enable_dock_sensors();

}

l = port_list.Length;

for(int i=0;i<l;i++){

port_list[i].enable_dock_sensors();

}

}

public void disable_dock_sensors(){
int l = marina_list.Length;

for(int i=0;i<l;i++){

marina_list[i].disable_dock_sensors();

}

l = port_list.Length;

for(int i=0;i<l;i++){

port_list[i].disable_dock_sensors();

}

}

public void turn_off_props(){
int l = props.Count;
for(int i=0;i<l;i++){
if(!props[i].independent){
props[i].gameObject.SetActive(false);}}}

/// <summary>
/// Counts unlocked boat points in unlocked marinas only; ports are not counted. Example: unlocked
/// marinas with 3 and 2 points, one of them locked, give 4.
/// </summary>
public int get_boat_limit(){
int sum = 0;
int l = marina_list.Length;
int ll = 0;
for(int i=0;i<l;i++){
if(!marina_list[i].locked){
ll = marina_list[i].boat_points.Length;
for(int j=0;j<ll;j++){
if(!marina_list[i].boat_points[j].locked){
sum++;}}}}
Debug.Log(sum);
return sum;}


public void unlock_starter_pack(){

GameManager.instance.boats_unlocked = true;

int l = marina_list.Length;

for(int i=0;i<l;i++){

marina_list[i].locked = false;

}

l = port_list.Length;

for(int i=0;i<l;i++){

// Ports with a custom price stay locked and are left for another unlock path.
if(!port_list[i].custom_price){

port_list[i].locked = false;}

}
 
if(SaveManager.instance != null){
SaveManager.instance.save_core_unlocks();}

}

public void check_chest_spawn(){
// Fires once more than 90 minutes have passed since the stored timestamp; the message and the new
// timestamp come first, so they happen even when no marina is unlocked and no chest spawns.
if((System.DateTime.Now - GameManager.instance.chest_spawn_timestamp).TotalMinutes > 90){
ui_hud.instance.info_stripe.send_message("A new chest has appeared! Check the map to see it's location.", null);
GameManager.instance.chest_spawn_timestamp = System.DateTime.Now;

// Start at a random index and wrap around, so the first unlocked marina from there gets the chest.
// Example: 5 marinas, r = 3, marinas 3 and 4 locked: indices 3 and 4 are checked, then 0 spawns
// the chest.
int r = Random.Range(0, marina_list.Length);
int l = marina_list.Length;

for(int i=r;i<l;i++){
if(!marina_list[i].locked){
marina_list[i].spawn_chest();
return;
}
}
for(int i=0;i<r;i++){
if(!marina_list[i].locked){
marina_list[i].spawn_chest();
return;
}
}
}
}


public void turn_on_terrain_colliders(){
GameManager.instance.world.gameObject.SetActive(true);
int l = terrain_list.Count;
for(int i=0;i<l;i++){
// The terrain GameObject is active but its Terrain component is off, and the child objects are
// hidden below.
terrain_list[i].gameObject.SetActive(true);
terrain_list[i].enabled = false;}

l = terrain_objects.Count;

for(int i=0;i<l;i++){
terrain_objects[i].gameObject.SetActive(false);
}

}

/// <summary>
/// Undoes turn_on_terrain_colliders and also deactivates every cull sensor collected in
/// load_metadata.
/// </summary>
public void reset_terrain_objects(){
int l = terrain_list.Count;
for(int i=0;i<l;i++){
terrain_list[i].gameObject.SetActive(false);
terrain_list[i].enabled = true;}
l = terrain_objects.Count;

for(int i=0;i<l;i++){
terrain_objects[i].gameObject.SetActive(true);
}

l = cull_sensors_list.Count;

for(int i=0;i<l;i++){
cull_sensors_list[i].deactivate();
}

}

public List<GameObject> terrain_objects;
public List<Terrain> terrain_list;

/// <summary>
/// boat_group is switched off in both cases; exclude_current only spares the current boat from
/// deactivate.
/// </summary>
public void turn_off_boats(bool exclude_current = false){

GameManager.instance.boat_group.SetActive(false);

int l = owned_boats.Count;
for(int i=0;i<l;i++){

if(exclude_current){

if(owned_boats[i] != GameManager.instance.current_boat){
owned_boats[i].deactivate();}

}

else{

owned_boats[i].deactivate();}

}

}

/// <summary>
/// Only the current boat and its stored boat are reactivated here; other owned boats are not.
/// </summary>
public void turn_on_boats(){

GameManager.instance.boat_group.SetActive(true);


if(GameManager.instance.current_boat != null){
GameManager.instance.current_boat.gameObject.SetActive(true);
if(GameManager.instance.current_boat.stored_boat != null){
GameManager.instance.current_boat.stored_boat.gameObject.SetActive(true);}

GameManager.instance.player_avatar.Reset();
}


}

/// <summary>
/// Linear search that returns the first owned boat with this sale index, or null when none matches.
/// </summary>
public boat find_boat(int sale_index){

int l = owned_boats.Count;

for(int i=0;i<l;i++){

if(owned_boats[i].sale_index == sale_index){

return owned_boats[i];
}
}

return null;
}

/// <summary>
/// current_boat is read without a null check, so it must be set whenever an owned boat has a
/// deployed davit rig.
/// </summary>
public void enable_davit_sensors(){

int l = owned_boats.Count;

for(int i=0;i<l;i++){

if(owned_boats[i].davit_rig != null && owned_boats[i].deployed){

// super_dinghy is checked before dinghy; a super dinghy turns on only super rigs and leaves other
// rigs as they are.
if(GameManager.instance.current_boat.super_dinghy){

if(owned_boats[i].davit_rig.super){
owned_boats[i].davit_rig.gameObject.SetActive(true);
owned_boats[i].davit_rig.beam.SetActive(true);
}
}

else if(GameManager.instance.current_boat.dinghy){

owned_boats[i].davit_rig.beam.SetActive(true);
owned_boats[i].davit_rig.gameObject.SetActive(true);

}

else{
owned_boats[i].davit_rig.gameObject.SetActive(false);

}

}

}

}

/// <summary>
/// Only the beam is switched off; the rig GameObject keeps whatever state it had.
/// </summary>
public void disable_davit_sensors(){

int l = owned_boats.Count;

for(int i=0;i<l;i++){

if(owned_boats[i].davit_rig != null){

owned_boats[i].davit_rig.beam.SetActive(false);

}

}

}
public void pack_boats(){

int l = owned_boats.Count;

for(int i=0;i<l;i++){

if(!owned_boats[i].stored){
// Boats that are not stored are parented under GameManager's boat object.
owned_boats[i].transform.SetParent(GameManager.instance.boat.transform);}

}

if(GameManager.instance.current_boat != null){
GameManager.instance.current_boat.cull_sensor.gameObject.SetActive(false);}

GameManager.instance.disable_ropes();

}

public void unpack_boats(){

int l = owned_boats.Count;

for(int i=0;i<l;i++){

if(!owned_boats[i].stored){
// Reparented back under boat_group, then update_world_position is called on each boat.
owned_boats[i].transform.SetParent(GameManager.instance.boat_group.transform);
owned_boats[i].update_world_position();}

}

// The rope coroutine runs on this component, so it stops if this object is disabled.
StartCoroutine(GameManager.instance.enable_ropes());

GameManager.instance.player_avatar.Reset();

if(GameManager.instance.current_boat != null){

GameManager.instance.current_boat.gameObject.SetActive(true);
GameManager.instance.current_boat.cull_sensor.gameObject.SetActive(true);
GameManager.instance.rig_boat_controls.reset_physics();
}


}

public List<boat> owned_boats;


public List<prop> props;
public Dictionary<string, prop> prop_dictionary;

public List<metadata> fish_list;
public Dictionary<string, metadata> fish_dictionary;

public List<metadata> fish;
public List<metadata> crustaceans;
public List<metadata> shellfish;

public List<metadata_gear> gear_list;
public Dictionary<string, metadata_gear> gear_dictionary;

public List<cull_sensor> cull_sensors_list;

public List<boat> boat_list;

public Dictionary<string, boat> boat_dictionary;

public List<GameObject> floaters;

[HideInInspector]
public List<boat> exclusive_boat_list;

public marina[] marina_list;
public marina[] port_list;


/// <summary>
/// Not read or filled by any method of this class.
/// </summary>
public marina[] oil_derrick_list; 
public Dictionary<string, marina> marina_dictionary;

public engine_profile[] engine_profiles;
/// <summary>
/// Keyed by each profile's id field, not its name, so two profiles with the same id throw in
/// load_metadata.
/// </summary>
public Dictionary<string, engine_profile> engine_dictionary;

}
