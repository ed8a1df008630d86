/*
 * Places the caught fish into the fishing rig's hierarchy. gaff() picks a rig hook point from the
 * size category in the current fish data. It then reparents in steps so the fish's own grab point
 * lands on the rig's snap point for that hook. attach_fish_pivot() and load_aquarium() instead
 * seat the fish at the rig's fish pivot, with a uniform scale taken from the current fish data.
 * All three read the GameManager rig and the FishingManager fish data, so those must be set up
 * before any call.
 */
using UnityEngine;

public class fish : MonoBehaviour {

    public Animator anim;
    public SkinnedMeshRenderer mesh_renderer;
    /// <summary>
    /// Grab points on this fish's model; gaff() moves the matching rig hook point onto one of them.
    /// gaff_side_hook_point may be left null, in which case large fish use gaff_hook_point instead.
    /// </summary>
    public Transform gaff_hook_point;
    public Transform gaff_side_hook_point;
    public Transform gripper_hook_point;
    public Transform center_bone;

    public void gaff() {
        gameObject.SetActive(true);

		// All three rig hook points are hidden first, so only the one chosen below is visible. A
		// category with no case here leaves all three hidden and the fish's parent unchanged.
		GameManager.instance.rig_fishing.gaff_side_hook_point.gameObject.SetActive(false);
		GameManager.instance.rig_fishing.gaff_hook_point.gameObject.SetActive(false);
        GameManager.instance.rig_fishing.gripper_hook_point.gameObject.SetActive(false);

        anim.speed = 3f;

        switch (FishingManager.instance.fish_data.category) {
            case fish_size.very_small:
            case fish_size.small:
            case fish_size.medium:

            // Small to medium fish use the gripper.
            GameManager.instance.rig_fishing.gripper_hook_point.gameObject.SetActive(true);

            // Parenting the rig hook under the fish's grab point and zeroing its local position
            // and rotation puts it exactly on that point in world space.
            GameManager.instance.rig_fishing.gripper_hook_point.transform.SetParent(gripper_hook_point);
            GameManager.instance.rig_fishing.gripper_hook_point.transform.localPosition = GameManager.instance.rig_fishing.gripper_hook_point.transform.localEulerAngles = Vector3.zero;
            // SetParent keeps the world pose by default, so moving the hook under fish_results
            // leaves it in place while detaching it from the fish.
            GameManager.instance.rig_fishing.gripper_hook_point.transform.SetParent(GameManager.instance.rig_fishing.fish_results.transform);

            // The fish becomes a child of the hook and keeps its world pose, so its grab point and
            // the hook now coincide.
            transform.SetParent(GameManager.instance.rig_fishing.gripper_hook_point.transform);
            // Moving the hook under the snap point and zeroing it carries the fish along, landing
            // the fish's grab point on the snap point. The order matters: zeroing the hook before
            // the fish is parented to it would not move the fish.
            GameManager.instance.rig_fishing.gripper_hook_point.transform.SetParent(GameManager.instance.rig_fishing.gripper_snap_point.transform);

            GameManager.instance.rig_fishing.gripper_hook_point.transform.localPosition = GameManager.instance.rig_fishing.gripper_hook_point.transform.localEulerAngles = Vector3.zero;
            break;
            case fish_size.large:
            case fish_size.very_large:

            // Large fish use the side gaff point when the model provides one, otherwise the
            // regular gaff point. Both branches repeat the same reparenting steps.
            if (gaff_side_hook_point != null) {

                GameManager.instance.rig_fishing.gaff_side_hook_point.gameObject.SetActive(true);

                GameManager.instance.rig_fishing.gaff_side_hook_point.transform.SetParent(gaff_side_hook_point);
                GameManager.instance.rig_fishing.gaff_side_hook_point.transform.localPosition = GameManager.instance.rig_fishing.gaff_side_hook_point.transform.localEulerAngles = Vector3.zero;
                GameManager.instance.rig_fishing.gaff_side_hook_point.transform.SetParent(GameManager.instance.rig_fishing.fish_results.transform);

                transform.SetParent(GameManager.instance.rig_fishing.gaff_side_hook_point.transform);
                GameManager.instance.rig_fishing.gaff_side_hook_point.transform.SetParent(GameManager.instance.rig_fishing.gaff_side_snap_point.transform);

                GameManager.instance.rig_fishing.gaff_side_hook_point.transform.localPosition = GameManager.instance.rig_fishing.gaff_side_hook_point.transform.localEulerAngles = Vector3.zero;

            } else {

                GameManager.instance.rig_fishing.gaff_hook_point.gameObject.SetActive(true);

                GameManager.instance.rig_fishing.gaff_hook_point.transform.SetParent(gaff_hook_point);
                GameManager.instance.rig_fishing.gaff_hook_point.transform.localPosition = GameManager.instance.rig_fishing.gaff_hook_point.transform.localEulerAngles = Vector3.zero;
                GameManager.instance.rig_fishing.gaff_hook_point.transform.SetParent(GameManager.instance.rig_fishing.fish_results.transform);

                transform.SetParent(GameManager.instance.rig_fishing.gaff_hook_point.transform);
                GameManager.instance.rig_fishing.gaff_hook_point.transform.SetParent(GameManager.instance.rig_fishing.gaff_snap_point.transform);

                GameManager.instance.rig_fishing.gaff_hook_point.transform.localPosition = GameManager.instance.rig_fishing.gaff_hook_point.transform.localEulerAngles = Vector3.zero;

            }
            break;
        }



        
    }

    public void attach_fish_pivot() {
        gameObject.SetActive(true);
        // sharedMaterial is the material asset used by every renderer that shares it, so this tint
        // resets the colour for all of them, not just this fish.
        mesh_renderer.sharedMaterial.color = Color.white;

        transform.SetParent(GameManager.instance.rig_fishing.fish_pivot.transform);
        transform.localPosition = transform.localEulerAngles = Vector3.zero;
        // Uniform scale from the fish data; a scale of 0.5 gives (0.5, 0.5, 0.5).
        transform.localScale = FishingManager.instance.fish_data.scale * Vector3.one;
    }

    public void load_aquarium() {
        // Same seating as attach_fish_pivot(), but the material colour is left as it is.
        gameObject.SetActive(true);

        transform.SetParent(GameManager.instance.rig_fishing.fish_pivot.transform);
        transform.localPosition = transform.localEulerAngles = Vector3.zero;
        transform.localScale = FishingManager.instance.fish_data.scale * Vector3.one;
    }

}
