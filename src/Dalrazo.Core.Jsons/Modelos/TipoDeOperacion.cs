namespace Dalrazo.Jsons.Modelos;

/// <summary> Operaciones de JSON Patch (RFC 6902). </summary>
public enum TipoDeOperacion { add, remove, replace, move, copy, test, }
