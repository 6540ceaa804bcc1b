namespace Dalrazo.Jsons.Modelos;

/// <summary> Ruta de un valor dentro de un documento JSON. </summary>
public class RutaJson {
    public RutaJson( string p_ruta )
        => ruta = p_ruta;

    /// <summary>
    /// Returns the text exactly as it was passed to the constructor.
    /// </summary>
    public override string ToString()
        => ruta;

    private readonly string ruta;
}
