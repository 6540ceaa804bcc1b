/*
 * Describes which JSON Patch operation fires a patcher: an operation type, a target path and, for
 * move and copy, a source path. SeDisparaPor checks the type first, then the source for move and
 * copy, then the target path, and each path must match as a whole string in which every /? of the
 * trigger stands for any run of digits.
 */
using System.Text.RegularExpressions;
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Validaciones;

/// <summary> Define cuando se ejecuta un parcheador. </summary>
public struct Disparador {
    /// <summary>
    /// Matches the escaped form of /?, because Regex.Escape turns the trigger's ? into \? before
    /// the replacement runs.
    /// </summary>
    private static readonly Regex patron = new( @"/\\\?" );
    private readonly TipoDeOperacion tipo;
    private readonly RutaJson ruta;
    private readonly RutaJson? origen;

#pragma warning disable format
    private Disparador(TipoDeOperacion p_tipo, RutaJson p_ruta, RutaJson? p_origen = null) {
        tipo = p_tipo;
        ruta = p_ruta;
        origen = p_origen;
    }

    public static Disparador Add(string p_ruta ) => new( TipoDeOperacion.add, new RutaJson( p_ruta ) );
    public static Disparador Remove(string p_ruta ) => new( TipoDeOperacion.remove, new RutaJson( p_ruta ) );
    public static Disparador Replace(string p_ruta ) => new( TipoDeOperacion.replace, new RutaJson( p_ruta ) );
    public static Disparador Move(string p_origen, string p_ruta ) => new( TipoDeOperacion.move, new RutaJson( p_ruta ), new RutaJson( p_origen ) );
    public static Disparador Copy(string p_origen, string p_ruta ) => new( TipoDeOperacion.copy, new RutaJson( p_ruta ), new RutaJson( p_origen ) );
    public static Disparador Test(string p_ruta ) => new( TipoDeOperacion.test, new RutaJson( p_ruta ) );
#pragma warning restore format

    public bool SeDisparaPor( JsonPatchOperacion p_operacion ) {
        if( p_operacion.Op != tipo ) { return false; }

        if( p_operacion.Op is TipoDeOperacion.move or TipoDeOperacion.copy ) {
            if( Coincide( p_operacion.From, origen ) == false ) { return false; }
        }

        // Example: trigger /items/?/name matches /items/12/name but not /items/x/name or
        // /items/12/name/first.
        return Coincide( p_operacion.Path, ruta );
    }

    /// <summary> Compara la ruta entera, con cada <c>/?</c> del disparador por un índice cualquiera. </summary>
    private static bool Coincide( string p_ruta, RutaJson? p_rutaDelDisparador )
        => Regex.IsMatch( p_ruta, $"^{patron.Replace( Regex.Escape( p_rutaDelDisparador.ToString() ), "/\\d+" )}$" );
}
