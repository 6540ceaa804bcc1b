namespace Dalrazo.Jsons.Modelos;

/// <summary> Una operación de JSON Patch (RFC 6902). </summary>
public record JsonPatchOperacion {
    /// <summary>
    /// Op and Path must always be set. From defaults to empty rather than null.
    /// </summary>
    public required TipoDeOperacion Op { get; init; }
    public required string Path { get; init; }

    /// <summary> Ruta de origen de move y copy. </summary>
    public string From { get; init; } = "";

    /// <summary> Valor de add, replace y test. </summary>
    public object? Value { get; init; }
}
