/*
 * Keeps one scene-wide set of object pools and fills them at startup. Awake publishes this
 * component as the static instance; Start then calls allocate on every pooler field. Each pooler
 * clones its own game object amountToPool times, deactivates the clones and parents them under
 * this manager. Other code later takes clones through GetPooledObject. The particle systems are
 * held as references only and are not pooled here.
 */
using UnityEngine;

public class ObjectManager : MonoBehaviour
{
    public static ObjectManager instance;
    public objectPooler floater_trap, floater_longline, quad, crew_female, crew_male,rope_rig;

    /// tiles
	public objectPooler title_tile;
	public objectPooler fish_tile;
    public objectPooler fish_tile_full;
	public objectPooler achievement_tile;
	public objectPooler inventory_tile;
	public objectPooler tile_fish_entry;
	public objectPooler tile_storage;
	public objectPooler receipt_entry;
	public objectPooler tile_visibility;
    public objectPooler tile_aquarium;
	public objectPooler pop_up_pin, pop_up_pin_bottom;
	public objectPooler line;
	public objectPooler order_tile;
    public objectPooler order_tile_full;
	public objectPooler journal_tile;
	public objectPooler tacklebox_menu_tile;

	public objectPooler button_flag;
	public objectPooler button_material;

	public objectPooler waypoint;
	
	public objectPooler fish_point;

	///pins
	public objectPooler pin;

	public objectPooler boat_marker;


	public objectPooler aquarium_fish;


	//prefabs for instantiateing
	public ParticleSystem waterFX;

    public ParticleSystem sparkFX;

    public ParticleSystem dollarFX;


	public void Awake()
	{
		// Set in Awake so it exists before any Start runs, because allocate parents each clone to
		// this instance's transform.
		instance = this;
	}

	// Start is called before the first frame update
	public void Start()
    {
		// A pooler with a FloatingObject reads GameManager.instance.water during allocate, so that
		// instance must already be set.
		floater_trap.allocate();
		floater_longline.allocate();
		quad.allocate();
		rope_rig.allocate();
		crew_female.allocate();
		crew_male.allocate();
		
        title_tile.allocate();
		fish_tile.allocate();
        fish_tile_full.allocate();
		inventory_tile.allocate();
		achievement_tile.allocate();
		tile_fish_entry.allocate();
		tile_storage.allocate();
		receipt_entry.allocate();
		tile_visibility.allocate();
        tile_aquarium.allocate();
        pop_up_pin.allocate();
        pop_up_pin_bottom.allocate();
		line.allocate();

		order_tile.allocate();
        order_tile_full.allocate();
		journal_tile.allocate();
		tacklebox_menu_tile.allocate();

		button_flag.allocate();
		button_material.allocate();

		waypoint.allocate();
		fish_point.allocate();

		pin.allocate();
		boat_marker.allocate();
		aquarium_fish.allocate();
	}

}
