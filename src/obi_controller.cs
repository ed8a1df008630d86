/*
 * Controls a winch rope built with Obi. lower and raise set a state, and Update advances it each
 * frame by changing the rope's rest length at reel_speed until it reaches max_dist or min_dist. On
 * arrival it fires a primary or secondary event. A load point rigidbody weights the rope end; its
 * drag is set high by lower and back to low once the rope is fully raised. A tearable rope tears
 * once its stretched length exceeds its rest length by more than tear_distance. The controller
 * follows a target transform, parents itself and the load point to the boat when enabled, and can
 * hang a prop from the load point.
 */
using UnityEngine;
using Obi;
using UnityEngine.Events;

public class obi_controller : MonoBehaviour
{
    // primary and seconary refer to which rope UI triggers should 
    // be triggered. Only 1 can be the primary.
    public bool primary;
    public UnityEvent lowered_event_primary;
    public UnityEvent raised_event_primary;
    public UnityEvent lowered_event_secondary;
    public UnityEvent raised_event_secondary;

    public bool debug_mode;

    public Transform follow_target;
    public MeshRenderer mesh_renderer;
    public GameObject load_point;
    public Rigidbody load_point_rb;
    public ObiRigidbody load_point_obi;
    public Transform load_point_spawnpoint;
    public Transform load_point_trap_spawnpoint;

    public ObiRopeCursor cursor;
    public ObiRope rope;

    public float reel_speed;

    public float min_dist;
    public float max_dist;

    public float min_drag;
    public float max_drag;

    public bool tearable;
    public bool torn;
    public float tear_distance;
    public float rope_delta;

    /// <summary>
    /// lower, raise and Reset each leave exactly one of these four flags set. Update then moves
    /// lowering to lowered and raising to raised.
    /// </summary>
    public bool lowering;
    public bool lowered;
    public bool raising;
    public bool raised;

    public prop prop;

    public void OnEnable()
    {
        if (load_point_rb != null)
        {
            load_point_rb.drag = min_drag;
            load_point.gameObject.SetActive(true);
            // Enabling parents this object and the load point to the current boat and moves the
            // load point back to its spawn pose, so each enable restarts the rope end at the boat.
            transform.SetParent(GameManager.instance.boat.transform);
            load_point.transform.SetParent(GameManager.instance.boat.transform);
            load_point.transform.position = load_point_spawnpoint.transform.position;
            load_point.transform.rotation = load_point_spawnpoint.transform.rotation;
        }
    }

    public void OnDisable()
    {
        if (load_point_rb != null)
        {
            load_point.gameObject.SetActive(false);
        }
    }

    public void OnDestroy()
    {
        if (load_point_rb != null)
        {
            // After OnEnable the load point is parented to the boat, not to this object, so it has
            // to be destroyed explicitly here.
            Destroy(load_point.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (debug_mode)
        {
            if (cursor != null)
            {
                // A held key calls raise or lower every frame. Each call only resets the flags
                // (and lower the drag), so holding a key repeats the same change.
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    raise();
                }

                if (Input.GetKey(KeyCode.DownArrow))
                {
                    lower();
                }
            }
        }

        if (lowering)
        {
            // Length grows by reel_speed per second. At reel_speed 2 and 60 fps that is about
            // 0.033 per frame. The last step may overshoot max_dist, after which the length is set
            // to exactly max_dist.
            if (rope.RestLength < max_dist)
            {
                cursor.ChangeLength(rope.RestLength + reel_speed * GameManager.deltaTime);
            }
            else
            {
                lowered = true;
                lowering = false;
                cursor.ChangeLength(max_dist);

                if (primary)
                {
                    lowered_event_primary.Invoke();
                }
                else
                {
                    lowered_event_secondary.Invoke();
                }
            }
        }
        else if (raising)
        {
            if (rope.RestLength > min_dist)
            {
                cursor.ChangeLength(rope.RestLength - reel_speed * GameManager.deltaTime);
            }
            else
            {
                raised = true;
                // Drag returns to min only once the rope is fully raised. raise itself keeps the
                // high drag from lower while reeling in.
                load_point_rb.drag = min_drag;
                raising = false;
                cursor.ChangeLength(min_dist);

                if (primary)
                {
                    raised_event_primary.Invoke();
                }
                else
                {
                    raised_event_secondary.Invoke();
                }
            }
        }

        if (tearable && torn == false)
        {
            // rope_delta is how far the simulated rope is stretched beyond its rest length.
            // Example: a length of 12.5 with rest length 10 gives 2.5, which tears a rope with
            // tear_distance 2.
            rope_delta = rope.CalculateLength() - rope.RestLength;

            if (rope_delta > tear_distance)
            {
                // Nothing in this class clears torn, so the rope tears at most once here.
                torn = true;

                // first, the constraints must be deactivated.
                rope.DistanceConstraints.RemoveFromSolver(null);
                rope.BendingConstraints.RemoveFromSolver(null);

                // actually tear the rope.
                rope.Tear(1);

                // re-enable the constraints, so the following check is up to date.
                // as constraints are only disabled when tearing, it is still safe to
                // re-add them here.
                rope.BendingConstraints.AddToSolver(rope);
                rope.DistanceConstraints.AddToSolver(rope);

                rope.BendingConstraints.SetActiveConstraints();
                rope.Solver.UpdateActiveParticles();
            }
        }
    }

    public void FixedUpdate()
    {
        if (follow_target != null)
        {
            // Following in FixedUpdate keeps pace with physics. force_update_position does the
            // same move on demand.
            transform.position = follow_target.position;
        }
    }

    // Obi Rope Functions
    public void force_update_position()
    {
        if (follow_target != null)
        {
            transform.position = follow_target.position;
        }
    }

    /// <summary>
    /// Lowers cursor down to max distance with a speed of reel_speed which is then followed by the kinematic object
    /// </summary>
    public void lower()
    {
        // increase drag
        load_point_rb.drag = max_drag;
        lowering = true;
        lowered = false;
        raising = false;
        raised = false; 
    }

    /// <summary>
    /// Raises cursor back up to min distance with a speed of reel_speed
    /// </summary>
    public void raise()
    {
        lowering = false;
        lowered = false;
        raising = true;
        raised = false;
    }

    /// <summary>
    /// Moves cursor immediately to min distance without any dragging
    /// </summary>
    public void Reset()
    {
        // Unlike raise, this jumps straight to min_dist, resets drag at once and fires no raised
        // event.
        lowering = false;
        lowered = false;
        raising = false;
        raised = true;

        load_point_rb.drag = min_drag;
        cursor.ChangeLength(min_dist);
    }

    public void load(prop p, float scale)
    {
        // The previous prop is unloaded before the new one is stored, so only one prop hangs here
        // at a time. Passing null just clears it.
        if (prop != null)
        {
            prop.unload();
        }

        prop = p;

        if (prop != null)
        {
            prop.load(load_point_trap_spawnpoint, scale);
        }
    }

    public void setColor(Color c)
    {

        // Reading material gives this renderer its own material instance, so the color change
        // doesn't reach other users of the shared material.
        mesh_renderer.material.color = c;
    }
}
