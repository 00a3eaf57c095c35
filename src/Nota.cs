/*
 * A note's name, flat spelling, position and replacement priority.
 */
namespace Doc2MyChords
{
    class Nota
    {
        public string nome;
        public int posicao;
        public string nomeAlternativo;
        public int prioridadeNaSubstituicaoInclusao;
    }
}
