/*
 * A serializable set of three orbit heights and radii, copied into the top, middle and bottom rigs
 * of a CinemachineFreeLook camera (m_Orbits 0 to 2).
 */
using UnityEngine;
using Cinemachine;

[System.Serializable]
public struct vcam_orbit
{
	public float top_rig_height;
	public float top_rig_radius;

	public float middle_rig_height;
	public float middle_rig_radius;

	public float bottom_rig_height;
	public float bottom_rig_radius;

	public void load(CinemachineFreeLook vcam)
	{
		vcam.m_Orbits[0].m_Height = top_rig_height; 
		vcam.m_Orbits[0].m_Radius = top_rig_radius;

		vcam.m_Orbits[1].m_Height = middle_rig_height;
		vcam.m_Orbits[1].m_Radius = middle_rig_radius; 

		vcam.m_Orbits[2].m_Height = bottom_rig_height; 
		vcam.m_Orbits[2].m_Radius = bottom_rig_radius; 
	}
	
	public bool match(CinemachineFreeLook vcam)
	{
		// Only the top radius is compared, so two sets with the same top radius count as a match.
		return vcam.m_Orbits[0].m_Radius == top_rig_radius;
	}
}
