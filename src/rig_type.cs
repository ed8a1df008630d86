// The kind of arm rig a boat carries.
public enum rig_type { dredge, net, paravene, micro_drag, long_line, davit, super_davit }
