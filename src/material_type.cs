// The kind of paint layer on a boat part.
public enum material_type { metal, wood, fabric, plastic }
