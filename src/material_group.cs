/*
 * Controls the look of a group of mesh renderers using a material_selection chosen by
 * material_type and material_index from the ui_hud lists. load_shared_materials assigns the
 * library materials themselves. load clones them into per-group materials, which update and
 * set_color then edit. Because update and set_color write to local_material and
 * local_material_no_decal, load must run before either.
 */
using System;
using UnityEngine;

[System.Serializable]
public class material_group
{
    public string name;
    public Material local_material;
    public Material local_material_no_decal;

    public material_type material_type;
    public int material_index;
    public int default_material_index;
    public Color color;
    public Vector2 scale;

    public MeshRenderer[] mesh_renderers;
    public MeshRenderer[] mesh_renderers_no_decal;

    public bool decal_enabled;

    public bool decal_A_enabled;
    public int decal_index_A;
    public Color decal_color_A;
    public Vector2 decal_scale_A;
    public Vector2 decal_offset_A;

    public bool decal_B_enabled;
    public int decal_index_B;
    public Color decal_color_B;
    public Vector2 decal_scale_B;
    public Vector2 decal_offset_B;

    public bool materials_unlocked;
    public bool decal_layer_A_unlocked;
    public bool decal_layer_B_unlocked;

    public void load_shared_materials(ui_hud ui_hud)
    {
        // Resets the selection to the default index, replacing any earlier choice.
        material_index = default_material_index;

        material_selection material_selection = null;

        switch (material_type)
        {
            case global::material_type.metal:
                material_selection = ui_hud.metals[material_index];
                break;
            case global::material_type.wood:
                material_selection = ui_hud.woods[material_index];
                break;
            case global::material_type.fabric:
                material_selection = ui_hud.fabrics[material_index];
                break;
            case global::material_type.plastic:
                material_selection = ui_hud.plastics[material_index];
                break;
        }
        for (int i = 0; i < mesh_renderers.Length; i++)
        {
            // assign material with decals 
            // or assign material without decals 
            // based on local decal enabled flag
            if (decal_enabled)
            {
                mesh_renderers[i].sharedMaterial = material_selection.material_decal;
            }
            else
            {
                mesh_renderers[i].sharedMaterial = material_selection.material_basic;
            }

            // set the material color
            mesh_renderers[i].sharedMaterial.color = color;
        }
        // Renderers in the no-decal list always get the basic material, whatever decal_enabled
        // says.
        for (int i = 0; i < mesh_renderers_no_decal.Length; i++)
        {
            mesh_renderers_no_decal[i].sharedMaterial = material_selection.material_basic;
            mesh_renderers_no_decal[i].sharedMaterial.color = color;
        }
    }
    public void load()
    {
        // Unlike load_shared_materials, this keeps the current material_index and reads from
        // ui_hud.instance.
        switch (material_type)
        {
            case global::material_type.metal:
                load(ui_hud.instance.metals[material_index]);
                break;
            case global::material_type.wood:
                load(ui_hud.instance.woods[material_index]);
                break;
            case global::material_type.fabric:
                load(ui_hud.instance.fabrics[material_index]);
                break;
            case global::material_type.plastic:
                load(ui_hud.instance.plastics[material_index]);
                break;
        }
        update();
    }
    public void load(material_selection material_selection)
    {
        if (decal_enabled)
        {
            // new Material makes a copy, so the colour and decal edits in update stay within this
            // group.
            local_material = new Material(material_selection.material_decal);
        }
        else
        {
            local_material = new Material(material_selection.material_basic);
        }
        // The no-decal copy is made from the basic material every time, even when decal_enabled is
        // false.
        local_material_no_decal = new Material(material_selection.material_basic);

        local_material.color = color;
        for (int i = 0; i < mesh_renderers.Length; i++)
        {
            // All renderers in a list share the same single copy, so one edit changes them all.
            mesh_renderers[i].sharedMaterial = local_material;
        }
        for (int i = 0; i < mesh_renderers_no_decal.Length; i++)
        {
            mesh_renderers_no_decal[i].sharedMaterial = local_material_no_decal;
        }
    }

    public void set_color(Color color)
    {
        // The chained assignment gives both local copies the same colour. The color field itself
        // is not changed, so the next update restores it.
        local_material_no_decal.color = local_material.color = color;
    }

    public void update()
    {
        local_material.color = color;
        // decal_index_A and decal_index_B must be valid indices into ui_hud.instance.decals.
        local_material.SetTexture("_Decal", ui_hud.instance.decals[decal_index_A]);
        local_material.SetTexture("_Decal2", ui_hud.instance.decals[decal_index_B]);
        // The colour is passed as a Vector4 of its r, g, b and a values.
        local_material.SetVector("_AlbedoColor", color);
        local_material.SetColor("_DecalColor", decal_color_A);
        local_material.SetColor("_DecalColor2", decal_color_B);
        // _ST vectors hold tiling in x and y and offset in z and w. For example, scale (2,1) with
        // offset (0.5,0) gives (2,1,0.5,0).
        local_material.SetVector("_Decal_ST", new Vector4(decal_scale_A.x, decal_scale_A.y, decal_offset_A.x, decal_offset_A.y));
        local_material.SetVector("_Decal2_ST", new Vector4(decal_scale_B.x, decal_scale_B.y, decal_offset_B.x, decal_offset_B.y));
        // The albedo tiling always has zero offset.
        local_material.SetVector("_Albedo_ST", new Vector4(scale.x, scale.y, 0f, 0f));
        local_material_no_decal.SetVector("_AlbedoColor", color);
        local_material_no_decal.SetVector("_Albedo_ST", new Vector4(scale.x, scale.y, 0f, 0f));
    }

    public void save_data()
    {

    }
    public void load_data()
    {

    }


}
