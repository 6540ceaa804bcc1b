/*
 * Pins down the patcher's matching rules using string models whose text is copied into each
 * generated replace. Without Repite, a patcher looks only at the leading operations of the list.
 * Repite walks through the rest, Combina and its chained forms try alternatives in order, and
 * Recursivo feeds generated patches back in. The last test fixes how path templates containing ?
 * are matched.
 */
using Dalrazo.Jsons.Modelos;

namespace Dalrazo.Validaciones.Tests;

public class ParcheadorTests {
    [Fact]
    public void Lanza_DevuelveLoQueGeneraDelModeloYLaOperacion() {
        Parcheador<string> parcheador = Parcheador.Para<string>()
            .Donde( Disparador.Replace( "/a" ) )
            .Lanza( ( p_modelo, p_operacion ) => [ Reemplaza( "/total", p_modelo + p_operacion.Value ) ] );

        // "m" + 1 gives "m1"; the trailing /b replace is ignored once the first operation has
        // fired.
        Assert.Equal( [ Reemplaza( "/total", "m1" ) ], parcheador.Parchea( "m", Reemplaza( "/a", 1 ), Reemplaza( "/b" ) ) );
        // A first operation that does not match yields nothing, even though /a follows it.
        Assert.Empty( parcheador.Parchea( "m", Reemplaza( "/b" ), Reemplaza( "/a", 1 ) ) );
    }

    [Fact]
    public void Lanzan_SeDisparaConLasPrimerasOperacionesEnCualquierOrden() {
        Parcheador<string> parcheador = Parcheador.Para<string>()
            .Donde( Disparador.Replace( "/a" ) ).Y( Disparador.Add( "/b" ) )
            .Lanzan( ( p_modelo, p_operaciones ) => p_operaciones.Select( o => Reemplaza( o.Path, p_modelo ) ) );

        // The first two operations fill both triggers in either order. They reach the callback in
        // trigger order, so /a comes before /b, and the third operation is left alone.
        Assert.Equal( [ Reemplaza( "/a", "m" ), Reemplaza( "/b", "m" ) ], parcheador.Parchea( "m", Agrega( "/b" ), Reemplaza( "/a" ), Reemplaza( "/a" ) ) );
        // /c breaks the leading pair, so the later /a does not count.
        Assert.Empty( parcheador.Parchea( "m", Agrega( "/b" ), Reemplaza( "/c" ), Reemplaza( "/a" ) ) );

        Parcheador<string> solapado = Parcheador.Para<string>()
            .Donde( Disparador.Replace( "/a/?" ) ).Y( Disparador.Replace( "/a/0" ) )
            .Lanzan( ( p_modelo, p_operaciones ) => p_operaciones.Select( o => Reemplaza( o.Path, p_modelo ) ) );

        // /a/1 can only fill the ? trigger, so /a/0 must go to the exact one; the results again
        // follow trigger order.
        Assert.Equal( [ Reemplaza( "/a/1", "m" ), Reemplaza( "/a/0", "m" ) ], solapado.Parchea( "m", Reemplaza( "/a/1" ), Reemplaza( "/a/0" ) ) );
        // /a/0 fits either trigger, but /b fits neither, so the pair fails.
        Assert.Empty( solapado.Parchea( "m", Reemplaza( "/a/0" ), Reemplaza( "/b" ) ) );
    }

    [Fact]
    public void Combina_DevuelveElPrimerParcheadorQueSeDispara() {
        Parcheador<string> combinado = Parcheador.Para<string>().Combina( Cambia( "/a", "/x" ), Cambia( "/b", "/y" ) );
        Assert.Equal( [ Reemplaza( "/y", "m" ) ], combinado.Parchea( "m", Reemplaza( "/b" ) ) );
        Assert.Empty( combinado.Parchea( "m", Reemplaza( "/c" ) ) );

        // Y and Con append alternatives in order, so the earlier /a to /x wins over /a to /z.
        Parcheador<string> encadenado = Parcheador.Para<string>().Combina( Cambia( "/b", "/y" ) ).Y( Cambia( "/a", "/x" ) ).Con( Cambia( "/a", "/z" ) );
        Assert.Equal( [ Reemplaza( "/x", "m" ) ], encadenado.Parchea( "m", Reemplaza( "/a" ) ) );
    }

    [Fact]
    public void Repite_RecorreTodasLasOperacionesYSaltaLasQueNadieToma() {
        Parcheador<string> parcheador = Parcheador.Para<string>().Repite( Parcheador.Para<string>().Combina( Cambia( "/a", "/x" ), Cambia( "/b", "/y" ) ) );

        // /c is taken by neither alternative and is skipped without stopping the walk.
        Assert.Equal( [ Reemplaza( "/x", "m" ), Reemplaza( "/y", "m" ) ], parcheador.Parchea( "m", Reemplaza( "/a" ), Reemplaza( "/c" ), Reemplaza( "/b" ) ) );
    }

    [Fact]
    public void Recursivo_ParcheaLosParchesGenerados() {
        Parcheador<string> parcheador = Parcheador.Para<string>().Recursivo().Combina( Cambia( "/a", "/b" ), Cambia( "/b", "/c" ) );

        // /a yields /b, which is patched again into /c; /c triggers nothing and ends the chain.
        // The input operation itself is not part of the result.
        Assert.Equal( [ Reemplaza( "/b", "m" ), Reemplaza( "/c", "m" ) ], parcheador.Parchea( "m", Reemplaza( "/a" ) ) );
        Assert.Empty( parcheador.Parchea( "m", Reemplaza( "/c" ) ) );
    }

    [Fact]
    public void SeDisparaPor_CompruebaTipoRutaConIndicesYOrigen() {
        Disparador disparador = Disparador.Replace( "/lineas/?/cantidad" );
        Assert.True( disparador.SeDisparaPor( Reemplaza( "/lineas/12/cantidad" ) ) );
        Assert.False( disparador.SeDisparaPor( Agrega( "/lineas/12/cantidad" ) ) );
        // ? accepts only a numeric index, and the template must cover the whole path with nothing
        // before or after it; the dot case below shows that a dot is matched literally.
        Assert.False( disparador.SeDisparaPor( Reemplaza( "/lineas/x/cantidad" ) ) );
        Assert.False( disparador.SeDisparaPor( Reemplaza( "/lineas/12/cantidades" ) ) );
        Assert.False( disparador.SeDisparaPor( Reemplaza( "/otras/lineas/12/cantidad" ) ) );
        Assert.False( Disparador.Replace( "/a.b" ).SeDisparaPor( Reemplaza( "/axb" ) ) );

        Disparador mueve = Disparador.Move( "/lineas/?", "/borradas/?" );
        Assert.True( mueve.SeDisparaPor( new() { Op = TipoDeOperacion.move, From = "/lineas/0", Path = "/borradas/3" } ) );
        Assert.False( mueve.SeDisparaPor( new() { Op = TipoDeOperacion.move, From = "/otras/0", Path = "/borradas/3" } ) );
        // The From template also has to match to its end, so a deeper source path fails.
        Assert.False( mueve.SeDisparaPor( new() { Op = TipoDeOperacion.move, From = "/lineas/0/notas", Path = "/borradas/3" } ) );
    }

    /// <summary>
    /// Builds a patcher that turns a replace at p_ruta into one replace at p_parche carrying the
    /// model, ignoring the operation's own value.
    /// </summary>
    private static Parcheador<string> Cambia( string p_ruta, string p_parche )
        => Parcheador.Para<string>().Donde( Disparador.Replace( p_ruta ) ).Lanza( ( p_modelo, _ ) => [ Reemplaza( p_parche, p_modelo ) ] );

    private static JsonPatchOperacion Reemplaza( string p_ruta, object? p_valor = null )
        => new() { Op = TipoDeOperacion.replace, Path = p_ruta, Value = p_valor };

    private static JsonPatchOperacion Agrega( string p_ruta )
        => new() { Op = TipoDeOperacion.add, Path = p_ruta };
}
