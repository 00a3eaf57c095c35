/*
 * One chord and the column at which GetCifra writes it.
 */
namespace Doc2MyChords
{
    public class Cifra
    {
        public int idCifra;
        public string acorde;
        public int posicao;
    }
}
