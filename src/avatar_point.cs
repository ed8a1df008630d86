/*
 * A seat on a boat where a character is placed with a given animation and inertia weight. For the
 * player seat, load wires every IK limb and the look-at to the boat's matching handles. It then
 * parents the player avatar here and resets its local pose to zero.
 */
using UnityEngine;

public class avatar_point : MonoBehaviour
{
    public avatar_point_type type;
    public string anim_name;
    public float inertia_weight;

    /// <summary>
    /// Only the player point fills in the avatar. It is then parented here and its pose is set from
    /// this point's animation; a crew point leaves it empty and does nothing.
    /// </summary>
    public void load(boat boat)
    {

        // Stays null unless a case below picks an avatar, and the null check after the switch
        // depends on that.
        avatar avatar = null;

        switch (type)
        {
            case avatar_point_type.player:
                // set as player 
                avatar = GameManager.instance.player_avatar;
                avatar.gameObject.SetActive(true);
                avatar.inertia.weight = inertia_weight;

                // Each limb follows the same rule. If the boat has a handle, the effector targets
                // it at full position and rotation weight. If not, the target is cleared and the
                // weights drop to zero, so no handle left over from an earlier boat keeps pulling
                // the limb.
                if (boat.ik_hand_left != null)
                {
                    avatar.ik.solver.leftHandEffector.target = boat.ik_hand_left;
                    avatar.ik.solver.leftHandEffector.positionWeight =
                        avatar.ik.solver.leftHandEffector.rotationWeight = 1f;
                }
                else
                {
                    avatar.ik.solver.leftHandEffector.target = null;
                    avatar.ik.solver.leftHandEffector.positionWeight =
                        avatar.ik.solver.leftHandEffector.rotationWeight = 0f;
                }
                if (boat.ik_hand_right != null)
                {
                    avatar.ik.solver.rightHandEffector.target = boat.ik_hand_right;
                    avatar.ik.solver.rightHandEffector.positionWeight =
                        avatar.ik.solver.rightHandEffector.rotationWeight = 1f;
                }
                else
                {
                    avatar.ik.solver.rightHandEffector.target = null;
                    avatar.ik.solver.rightHandEffector.positionWeight =
                        avatar.ik.solver.rightHandEffector.rotationWeight = 0f;
                }
                if (boat.ik_foot_right != null)
                {
                    avatar.ik.solver.rightFootEffector.target = boat.ik_foot_right;
                    avatar.ik.solver.rightFootEffector.positionWeight =
                        avatar.ik.solver.rightFootEffector.rotationWeight = 1f;
                }
                else
                {
                    avatar.ik.solver.rightFootEffector.target = null;
                    avatar.ik.solver.rightFootEffector.positionWeight =
                        avatar.ik.solver.rightFootEffector.rotationWeight = 0f;
                }
                if (boat.ik_foot_left != null)
                {
                    avatar.ik.solver.leftFootEffector.target = boat.ik_foot_left;
                    avatar.ik.solver.leftFootEffector.positionWeight =
                        avatar.ik.solver.leftFootEffector.rotationWeight = 1f;
                }
                else
                {
                    avatar.ik.solver.leftFootEffector.target = null;
                    avatar.ik.solver.leftFootEffector.positionWeight =
                        avatar.ik.solver.leftFootEffector.rotationWeight = 0f;
                }
                // The look-at target is set or cleared with no weights, so a boat without a
                // look-at handle leaves the head with no target.
                if (boat.ik_look_at != null)
                {
                    avatar.look_at.solver.target = boat.ik_look_at;
                }
                else
                {
                    avatar.look_at.solver.target = null;
                }

                // Runs only after every effector and look-at target for this boat has been
                // assigned.
                GameManager.instance.rig_boat_controls.load_iks();


                break;
            // The crew seats pick no avatar, so they reach the null return below and change
            // nothing.
            case avatar_point_type.crew_A:
                break;
            case avatar_point_type.crew_B:
                break;
            case avatar_point_type.crew_C:
                break;
            case avatar_point_type.crew_D:
                break;
            case avatar_point_type.crew_E:
                break;
            case avatar_point_type.crew_F:
                break;


        }
        if (avatar == null)
            return;

        // Storing the name lets avatar.Reset and turn_on replay this seat's pose later.
        avatar.current_anim = anim_name;
        avatar.anim.Play(anim_name);
        // SetParent keeps the world position by default, so the next line zeroes local rotation
        // and position to snap the avatar onto this point.
        avatar.transform.SetParent(transform);
        // The chained assignment sets both localEulerAngles and localPosition to Vector3.zero.
        avatar.transform.localEulerAngles =
        avatar.transform.localPosition = Vector3.zero;

    }


}
