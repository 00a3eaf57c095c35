/*
 * Converts Word documents into tagged text files. A Yes/No choice says whether each document
 * starts with a title, and it swaps two pictures drawn at the same spot. Import runs one Word
 * instance through COM interop and reads each chosen document paragraph by paragraph. It takes the
 * title, collapses runs of blank paragraphs, finds the key with LocalizaPrimeiraNota and writes a
 * .txt file beside the source. Each document is closed before its text file is written, and Word
 * is quit after the last file, even when one fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace Doc2MyChords
{
    public class Form1 : Form
    {
        private System.Windows.Forms.RadioButton rbSim;
        private System.Windows.Forms.RadioButton rbNao;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pbComTitulo;
        private System.Windows.Forms.PictureBox pbSemTitulo;
        private System.Windows.Forms.Button btn_importar;
        private System.Windows.Forms.Label lblInfo;

        /// <summary>
        /// These hold per-file results of the import loop; the titles are reset before each file so
        /// that one document's title cannot carry into the next.
        /// </summary>
        private string _nomeMusica;
        private string _nomeMusica2;
        private string _tom;

        public string nomeMusica
        {
            get { return _nomeMusica; }
            set { _nomeMusica = value; }
        }

        public string nomeMusica2
        {
            get { return _nomeMusica2; }
            set { _nomeMusica2 = value; }
        }

        public string tom
        {
            get { return _tom; }
            set { _tom = value; }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Starts in the "Yes" state, in which the first non-blank paragraph is read as the title.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            rbNao.Checked = false;
            rbSim.Checked = true;
            pbComTitulo.Visible = true;
            pbSemTitulo.Visible = false;
        }

        /// <summary>
        /// pbComTitulo and pbSemTitulo share a location, so the handlers keep exactly one of them
        /// visible.
        /// </summary>
        private void rbSim_Click(object sender, EventArgs e)
        {
            rbNao.Checked = false;
            pbComTitulo.Visible = true;
            pbSemTitulo.Visible = false;
        }

        /// <summary>
        /// With "No", the import treats every paragraph as song text.
        /// </summary>
        private void rbNao_Click(object sender, EventArgs e)
        {
            rbSim.Checked = false;
            pbComTitulo.Visible = false;
            pbSemTitulo.Visible = true;
        }

        /// <summary>
        /// A cancelled dialog skips all work but still shows the completion message below.
        /// </summary>
        private void btn_importar_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                Microsoft.Office.Interop.Word._Application App = new Microsoft.Office.Interop.Word.Application();

                try
                {
                    foreach (string filePath in openFileDialog.FileNames)
                    {
                        nomeMusica = null;
                        nomeMusica2 = null;

                        StreamReader fl = new StreamReader(filePath);
                        try
                        {
                            lblInfo.Text = "Importado " + filePath;
                            bool jumpLineDuasSeguidas = false;
                            string musicaMaisCifra = "";

                            object oMissing = System.Reflection.Missing.Value;
                            object oFileName = filePath;

                            object isVisible = true;
                            // The true value fills Documents.Open's third parameter, which Word
                            // reads as ReadOnly; Missing makes Word use its defaults for the rest.
                            Microsoft.Office.Interop.Word._Document oDoc = App.Documents.Open(
                                ref oFileName, ref oMissing, ref isVisible, ref oMissing,
                                    ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                    ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                                    ref oMissing, ref oMissing, ref oMissing, ref oMissing);

                            try
                            {
                                bool pegaPrimeiraLinha = true;

                                // Word's Paragraphs collection is 1-based, hence i + 1. With
                                // "Yes", leading blank paragraphs are dropped, and the first
                                // non-blank one becomes the title instead of song text.
                                for (int i = 0; i < oDoc.Paragraphs.Count; i++)
                                {
                                    if (pegaPrimeiraLinha && rbSim.Checked)
                                    {
                                        if (oDoc.Paragraphs[i + 1].Range.Text.Replace("\r", "").Replace("\n", "").Trim() != "")
                                        {
                                            nomeMusica = oDoc.Paragraphs[i + 1].Range.Text.Replace("\r", "").Replace("\n", "").Trim();
                                            pegaPrimeiraLinha = false;
                                        }
                                    }
                                    else
                                    {
                                        // A blank paragraph is kept only if the previous one was
                                        // not blank, so three in a row leave one; the flag starts
                                        // false, so a first blank is kept.
                                        if (oDoc.Paragraphs[i + 1].Range.Text.Replace("\r", "").Replace("\n", "").Trim() == "")
                                        {
                                            if (!jumpLineDuasSeguidas)
                                            {
                                                musicaMaisCifra += oDoc.Paragraphs[i + 1].Range.Text +  "\r";
                                            }

                                            jumpLineDuasSeguidas = true;
                                        }
                                        else
                                        {
                                            musicaMaisCifra += oDoc.Paragraphs[i + 1].Range.Text + "\r";
                                            jumpLineDuasSeguidas = false;
                                        }
                                    }
                                }

                                // With a title inside the document, the file name becomes the
                                // second title. Otherwise the file name is the title and TITULO2
                                // stays empty, since a null string concatenates as "":
                                // "songs\Grace.docx" gives
                                // <TITULO>Grace</TITULO><TITULO2></TITULO2>.
                                if (nomeMusica != null && nomeMusica.Trim() != "")
                                {
                                    nomeMusica2 = GetNomeArquivo(filePath);
                                }
                                else
                                {
                                    nomeMusica = GetNomeArquivo(filePath);
                                }

                                tom = LocalizaPrimeiraNota(musicaMaisCifra);
                            }
                            finally
                            {
                                oDoc.Close(ref oMissing, ref oMissing, ref oMissing);
                            }

                            // The output is one line holding title, second title and key, then the
                            // song text with a space before </MUSICA>.
                            string musicaCompleta = "<TITULO>" + nomeMusica + "</TITULO>";
                            musicaCompleta += "<TITULO2>" + nomeMusica2 + "</TITULO2>";
                            musicaCompleta += "<TOM>" + tom + "</TOM>";
                            musicaCompleta += "<MUSICA>";

                            musicaCompleta += musicaMaisCifra + " </MUSICA>";

                            // Song.docx yields Song.txt in the same folder; append is false, so an
                            // existing file of that name is overwritten.
                            StreamWriter sw = new StreamWriter(Path.ChangeExtension(filePath, ".txt"), false);
                            sw.WriteLine(musicaCompleta);
                            sw.Close();
                        }
                        finally
                        {
                            fl.Close();
                        }
                    }
                }
                finally
                {
                    object oMissingQuit = System.Reflection.Missing.Value;
                    App.Quit(ref oMissingQuit, ref oMissingQuit, ref oMissingQuit);
                }
            }
            lblInfo.Text = "Concluído. Arquivos .txt gerados na pasta de origem com o mesmo \nnome do arquivo de origem.";
        }

        /// <summary>
        /// Takes the segment after the last backslash or slash and removes its extension, so
        /// "dir\Song.docx" and "dir/Song.DOCX" give "Song".
        /// </summary>
        private string GetNomeArquivo(string pathFile)
        {
            string[] vet = pathFile.Split('\\', '/');

            return Path.GetFileNameWithoutExtension(vet[vet.Length - 1]);
        }

        /// <summary>
        /// Returns "C" when every line is blank or holds only dashes, or no note name is found.
        /// </summary>
        public string LocalizaPrimeiraNota(string musicaMaisCifra)
        {
            string tomResposta = "C";
            // The pieces are only tested for being non-blank; the conversion below always runs on
            // the whole text.
            string[] lines = musicaMaisCifra.Split(new string[] { "\n" }, StringSplitOptions.None);

            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Replace("-", "").Trim() != "")
                {
                    // Key A numbers A as 1, so GetCifra on this same instance decodes markers to
                    // the names they came from. Any uppercase A to G counts, so a lyric "Amazing
                    // grace" yields key "A".
                    Conversor objConversor = new Conversor("A");
                    musicaMaisCifra = objConversor.ColocaNotaEAcordePadraoPrograma(musicaMaisCifra);
                    // The key is the first note name found anywhere in the converted text, not
                    // only on the current line, so the first non-blank line ends the search.
                    int primeiroIndexDolar = musicaMaisCifra.IndexOf("$", 0);
                    // No marker means the text holds no note name, so the default "C" is kept.
                    if (primeiroIndexDolar < 0)
                    {
                        break;
                    }

                    int segundoIndexDolar = musicaMaisCifra.IndexOf("$", primeiroIndexDolar + 1);

                    List<Cifra> lstCifra = new List<Cifra>();
                    Cifra acorde = new Cifra();
                    // Takes the first marker with both "$" signs, e.g. "$11$" from "$11$(7)",
                    // which GetCifra at column 0 turns into "G"; a "Bb" key comes back as "A#".
                    acorde.acorde = musicaMaisCifra.Substring(primeiroIndexDolar, segundoIndexDolar - primeiroIndexDolar + 1);
                    acorde.posicao = 0;
                    lstCifra.Add(acorde);

                    tomResposta = objConversor.GetCifra(lstCifra);
                    break;
                }
            }

            return tomResposta;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the two 88×88 pictures sit at the same point, and the Yes, No and
        /// Import clicks are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbSim = new System.Windows.Forms.RadioButton();
            this.rbNao = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.pbComTitulo = new System.Windows.Forms.PictureBox();
            this.pbSemTitulo = new System.Windows.Forms.PictureBox();
            this.btn_importar = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbComTitulo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSemTitulo)).BeginInit();
            this.SuspendLayout();
            // 
            // rbSim
            // 
            this.rbSim.AutoSize = true;
            this.rbSim.Location = new System.Drawing.Point(199, 37);
            this.rbSim.Name = "rbSim";
            this.rbSim.Size = new System.Drawing.Size(43, 17);
            this.rbSim.TabIndex = 0;
            this.rbSim.TabStop = true;
            this.rbSim.Text = "Yes";
            this.rbSim.UseVisualStyleBackColor = true;
            this.rbSim.Click += new System.EventHandler(this.rbSim_Click);
            // 
            // rbNao
            // 
            this.rbNao.AutoSize = true;
            this.rbNao.Location = new System.Drawing.Point(247, 37);
            this.rbNao.Name = "rbNao";
            this.rbNao.Size = new System.Drawing.Size(39, 17);
            this.rbNao.TabIndex = 1;
            this.rbNao.TabStop = true;
            this.rbNao.Text = "No";
            this.rbNao.UseVisualStyleBackColor = true;
            this.rbNao.Click += new System.EventHandler(this.rbNao_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Does your file have title inside?";
            // 
            // pbComTitulo
            // 
            this.pbComTitulo.Image = global::Doc2MyChords.Properties.Resources.comTitulo;
            this.pbComTitulo.Location = new System.Drawing.Point(306, 12);
            this.pbComTitulo.Name = "pbComTitulo";
            this.pbComTitulo.Size = new System.Drawing.Size(88, 88);
            this.pbComTitulo.TabIndex = 3;
            this.pbComTitulo.TabStop = false;
            // 
            // pbSemTitulo
            // 
            this.pbSemTitulo.Image = global::Doc2MyChords.Properties.Resources.semTitulo;
            this.pbSemTitulo.Location = new System.Drawing.Point(306, 12);
            this.pbSemTitulo.Name = "pbSemTitulo";
            this.pbSemTitulo.Size = new System.Drawing.Size(88, 88);
            this.pbSemTitulo.TabIndex = 4;
            this.pbSemTitulo.TabStop = false;
            // 
            // btn_importar
            // 
            this.btn_importar.Location = new System.Drawing.Point(15, 127);
            this.btn_importar.Name = "btn_importar";
            this.btn_importar.Size = new System.Drawing.Size(379, 29);
            this.btn_importar.TabIndex = 5;
            this.btn_importar.Text = "Import";
            this.btn_importar.UseVisualStyleBackColor = true;
            this.btn_importar.Click += new System.EventHandler(this.btn_importar_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(19, 168);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(0, 13);
            this.lblInfo.TabIndex = 6;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 203);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btn_importar);
            this.Controls.Add(this.pbComTitulo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rbNao);
            this.Controls.Add(this.rbSim);
            this.Controls.Add(this.pbSemTitulo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "Import .doc to MyChords format";
            ((System.ComponentModel.ISupportInitialize)(this.pbComTitulo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSemTitulo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
