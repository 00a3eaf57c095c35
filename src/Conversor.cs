/*
 * Rewrites chord text so every note name becomes a "$N$" marker, N being its semitone position
 * counted from the key, and turns such markers back into note names. The constructor must build
 * the twelve-note list before it numbers the list from the key and before it derives the
 * replacement order. Markers are relative to the key, so text encoded by one instance and decoded
 * by GetCifra of an instance for another key comes out shifted by that interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Doc2MyChords
{
    class Conversor
    {
        /// <summary>
        /// Only the constructor argument sets the numbering, so changing this field afterwards does
        /// not renumber the notes.
        /// </summary>
        public string tom;
        public List<Nota> lstNota;

        /// <summary>
        /// Sharps come first, then naturals, so "C#" or "Db" is replaced whole before "C" or "D"
        /// can take its letter and leave "#" or "b" behind.
        /// </summary>
        private List<Nota> lstNotaSubstituir;

        public Conversor(string tom)
        {
            this.tom = tom;
            lstNota = new List<Nota>();
            PreencheNotas();
            DefinePosicaoNotas(tom);
            PreencheListDeOrdemSubstituir();
        }

        /// <summary>
        /// Only the five sharps get a flat spelling; naturals keep nomeAlternativo null, which
        /// ColocaNotaEAcordePadraoPrograma checks before replacing it.
        /// </summary>
        private void PreencheNotas()
        {
            Nota objNota = new Nota();
            objNota.nome = "A";
            objNota.prioridadeNaSubstituicaoInclusao = 2;
            lstNota.Add(objNota);

            objNota = new Nota();
            objNota.nome = "A#";
            objNota.nomeAlternativo = "Bb";
            objNota.prioridadeNaSubstituicaoInclusao = 1;
            lstNota.Add(objNota);

            objNota = new Nota();
            objNota.nome = "B";
            objNota.prioridadeNaSubstituicaoInclusao = 2;
            lstNota.Add(objNota);

            objNota = new Nota();
            objNota.nome = "C";
            objNota.prioridadeNaSubstituicaoInclusao = 2;
            lstNota.Add(objNota);

            objNota = new Nota();
            objNota.nome = "C#";
            objNota.nomeAlternativo = "Db";
            objNota.prioridadeNaSubstituicaoInclusao = 1;
            lstNota.Add(objNota);

            objNota = new Nota();
            objNota.nome = "D";
            objNota.prioridadeNaSubstituicaoInclusao = 2;
            lstNota.Add(objNota);

            objNota = new Nota();
            objNota.nome = "D#";
            objNota.nomeAlternativo = "Eb";
            objNota.prioridadeNaSubstituicaoInclusao = 1;
            lstNota.Add(objNota);

            objNota = new Nota();
            objNota.nome = "E";
            objNota.prioridadeNaSubstituicaoInclusao = 2;
            lstNota.Add(objNota);

            objNota = new Nota();
            objNota.nome = "F";
            objNota.prioridadeNaSubstituicaoInclusao = 2;
            lstNota.Add(objNota);

            objNota = new Nota();
            objNota.nome = "F#";
            objNota.nomeAlternativo = "Gb";
            objNota.prioridadeNaSubstituicaoInclusao = 1;
            lstNota.Add(objNota);

            objNota = new Nota();
            objNota.nome = "G";
            objNota.prioridadeNaSubstituicaoInclusao = 2;
            lstNota.Add(objNota);

            objNota = new Nota();
            objNota.nome = "G#";
            objNota.nomeAlternativo = "Ab";
            objNota.prioridadeNaSubstituicaoInclusao = 1;
            lstNota.Add(objNota);
        }

        /// <summary>
        /// Finds the key's index by either spelling, numbers from there to the end of the list,
        /// then wraps to A. For "C": C=1, C#=2 … G#=9, A=10, B=12. An unknown key leaves inicio at
        /// 12, so A gets 1, the same as key A.
        /// </summary>
        private void DefinePosicaoNotas(string tom)
        {
            int inicio = 0;

            while (inicio < lstNota.Count && tom != lstNota[inicio].nome && tom != lstNota[inicio].nomeAlternativo)
            {
                inicio++;
            }

            int posicao = 1;

            for (int i = inicio; i < lstNota.Count; i++)
            {
                lstNota[i].posicao = posicao;
                posicao++;
            }

            for (int i = 0; i < inicio; i++)
            {
                lstNota[i].posicao = posicao;
                posicao++;
            }
        }

        private void PreencheListDeOrdemSubstituir()
        {
            lstNotaSubstituir = (from x in lstNota
                                 orderby x.prioridadeNaSubstituicaoInclusao
                                 select x).ToList();
        }

        /// <summary>
        /// Every uppercase A to G in the string is replaced, lyrics included. With key A, "C7M"
        /// gives "$4$(7M)" and "Bb7b9" gives "$2$(7)(b9)".
        /// </summary>
        public string ColocaNotaEAcordePadraoPrograma(string nota)
        {
            nota = nota.Replace("♭", "b");
            nota = nota.Replace("♯", "#");

            // Runs in descending order, so two-digit numbers are wrapped first and their digits
            // again later: "13" → "(13)" → "(1(3))" → "((1)(3))".
            for (int i = 25; i > 0; i--)
            {
                nota = nota.Replace(i.ToString(), "(" + i.ToString() + ")");
            }

            // Rejoins only 10 to 25, so "((1)(3))" becomes "(13)".
            for (int i = 10; i <= 25; i++)
            {
                string str1 = i.ToString()[0].ToString();
                string str2 = i.ToString()[1].ToString();

                nota = nota.Replace("((" + str1 + ")(" + str2 + "))", "(" + i.ToString() + ")");
            }

            // A chord already written "C(9)" became "C((9))" above and is restored here to "C(9)".
            while (nota.Contains("(("))
                nota = nota.Replace("((", "(");

            while (nota.Contains("))"))
                nota = nota.Replace("))", ")");

            //Substituir por Cifrão
            for (int i = 0; i < lstNotaSubstituir.Count; i++)
            {
                nota = nota.Replace(lstNotaSubstituir[i].nome, "$" + lstNotaSubstituir[i].posicao.ToString() + "$");
                if (lstNotaSubstituir[i].nomeAlternativo != null)
                {
                    nota = nota.Replace(lstNotaSubstituir[i].nomeAlternativo, "$" + lstNotaSubstituir[i].posicao.ToString() + "$");
                }
            }

            // Moves a leftover accidental or an M/m next to a number inside its parentheses, so
            // "#(9)" becomes "(#9)" and "(7)M" becomes "(7M)"; an accidental that belonged to a
            // note name is already inside its marker.
            for (int i = 25; i > 0; i--)
            {
                nota = nota.Replace("#(" + i.ToString() + ")", "(#" + i.ToString() + ")");
                nota = nota.Replace("b(" + i.ToString() + ")", "(b" + i.ToString() + ")");
                nota = nota.Replace("(" + i.ToString() + ")M", "(" + i.ToString() + "M)");
                nota = nota.Replace("(" + i.ToString() + ")m", "(" + i.ToString() + "m)");
            }

            // The moves above can double parentheses again: input "C(#9)" reaches "$4$((#9))" and
            // is collapsed to "$4$(#9)".
            while (nota.Contains("(("))
                nota = nota.Replace("((", "(");

            while (nota.Contains("))"))
                nota = nota.Replace("))", ")");

            return nota;
        }

        /// <summary>
        /// Pads with spaces so each chord starts at its posicao column, in list order; a chord
        /// whose column the line has already reached is appended with no space. Each "$N$" then
        /// becomes the nome of this instance's note at position N, so flats come out sharp-spelled.
        /// </summary>
        public string GetCifra(List<Cifra> lstCifra)
        {
            string cifra = "";
            int cursor = 0;

            // Columns are counted without "$" signs. With key A, after "$4$" the cursor is 1, so a
            // chord at column 5 gets four spaces: "$4$    $8$" decodes to "C    E".
            for (int i = 0; i < lstCifra.Count; i++)
            {
                //quado na cifra tem acorde com $ a posicao fica com espaco a mais
                cursor = cifra.Length - QuantidadeDeCifrao(cifra);

                for (int j = cursor; j < lstCifra[i].posicao; j++)
                {
                    cifra += " ";
                }

                cifra += lstCifra[i].acorde;
            }

            List<Nota> lstNotaTransform = (from x in lstNota
                                           orderby x.posicao
                                           select x).ToList();

            // "$1$" cannot match inside "$12$", because the closing "$" must follow the digit
            // directly.
            for (int i = lstNotaTransform.Count - 1; i >= 0; i--)
            {
                cifra = cifra.Replace("$" + lstNotaTransform[i].posicao.ToString() + "$", lstNotaTransform[i].nome);
            }

            return cifra;
        }

        private int QuantidadeDeCifrao(string palavra)
        {
            int count = 0;

            for (int i = 0; i < palavra.Length; i++)
            {
                if (palavra[i] == '$')
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Position 2 is one semitone above the key: "C" gives "C#", and "Bb" gives "B".
        /// </summary>
        public string ProximoTom()
        {
            List<Nota> lstNotaOrdenada = (from x in lstNota
                                         orderby x.posicao
                                         select x).ToList();

            return lstNotaOrdenada[1].nome;
        }

        /// <summary>
        /// Position 12 is one semitone below the key, always sharp-spelled: "A" gives "G#".
        /// </summary>
        public string TomAnterior()
        {
            List<Nota> lstNotaOrdenada = (from x in lstNota
                                         orderby x.posicao
                                         select x).ToList();

            return lstNotaOrdenada[lstNotaOrdenada.Count - 1].nome;
        }
    }
}
