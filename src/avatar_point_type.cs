// Who stands on an avatar point: the player or one of the crew.
public enum avatar_point_type { player, crew_A, crew_B, crew_C, crew_D, crew_E, crew_F }
