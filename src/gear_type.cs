// What a piece of boat gear is (metadata_gear.type).
public enum gear_type
{
    davit,
    dredge,
    engine,
    gill_net,
    gps,
    insurance,
    long_line,
    net,
    paravene,
    rig_crab_block,
    rig_dredge,
    rig_gill_net,
    rig_long_line,
    rig_micro_dragger,
    rig_net,
    scanner,
    sonar,
    super_davit,
    thruster,
    tow_service,
    trap
}
