/*
 * Declares TecnicoState, an enum whose zero value, Unknown, is its default.
 */
namespace Acolhe_bioregistration.UI.Tecnico
{
    public enum TecnicoState
    {
        Unknown = 0,
        Chegando = 1,
        Saindo = 2
    }
}
