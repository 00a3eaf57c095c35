/*
 * Drives Form1 as a user would: it shows the form, checks its starting state, finds a song's key,
 * and imports files through the Open dialog to check the .txt written beside each one. Import
 * starts a timer before clicking the import button, since the click only returns once the file
 * dialog closes; the timer's tick fills the dialog's name box and presses Open. Tests run one at a
 * time because they share Application.OpenForms.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Doc2MyChords.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void FormStartsAsProgramCreatesIt()
        {
            using (Form1 form = new Form1())
            {
                form.Show();

                Assert.True(form.Visible);
                Assert.True(((RadioButton)form.Controls["rbSim"]).Checked);
                Assert.NotNull(((PictureBox)form.Controls["pbComTitulo"]).Image);
            }
        }

        [Fact]
        public void KeyIsTheFirstNoteAnywhereInTheText()
        {
            using (Form1 form = new Form1())
            {
                // Db is reported as C#, so the key always comes out with a sharp; line breaks may
                // be \r or \n.
                Assert.Equal("C#", form.LocalizaPrimeiraNota("Db  Ab\rla\r"));
                Assert.Equal("G", form.LocalizaPrimeiraNota("G D\nla la\n"));
                // Text with no note at all, whether dashes, blanks or plain words, falls back to
                // C.
                Assert.Equal("C", form.LocalizaPrimeiraNota("--\n  \n---\n"));
                Assert.Equal("C", form.LocalizaPrimeiraNota("la la\n"));
            }
        }

        [Fact]
        public void ImportWithTitleInsideWritesATxtBesideEachDocx()
        {
            string dir = NewFolder();
            string grace = Path.Combine(dir, "Grace.docx");
            string hope = Path.Combine(dir, "Hope.docx");
            // The leading empty paragraph is skipped when the title is found, and the run of three
            // empty paragraphs later comes out as a single blank line.
            MakeDocx(grace, "", "Amazing Grace", "G    D", "How sweet", "", "", "", "That saved");
            MakeDocx(hope, "Our Hope", "Bb  F", "la");

            using (Form1 form = new Form1())
            {
                form.Show();
                // Several files go into the dialog's name box as one string, each path in double
                // quotes, separated by a space.
                Import(form, "\"" + grace + "\" \"" + hope + "\"");

                // TITULO2 holds the file name without its extension and TOM the first note; each
                // paragraph in MUSICA ends with \r\r, the body ends with a space, and each record
                // ends with \n.
                Assert.Equal("<TITULO>Amazing Grace</TITULO><TITULO2>Grace</TITULO2><TOM>G</TOM><MUSICA>"
                    + "G    D\r\rHow sweet\r\r\r\rThat saved\r\r </MUSICA>\n", File.ReadAllText(Path.Combine(dir, "Grace.txt")));
                // TOM gives Bb as A#, while the body keeps Bb as written.
                Assert.Equal("<TITULO>Our Hope</TITULO><TITULO2>Hope</TITULO2><TOM>A#</TOM><MUSICA>"
                    + "Bb  F\r\rla\r\r </MUSICA>\n", File.ReadAllText(Path.Combine(dir, "Hope.txt")));
                Assert.StartsWith("Concluído", form.Controls["lblInfo"].Text);
            }
        }

        [Fact]
        public void ImportWithoutTitleInsideTakesTheFileName()
        {
            string dir = NewFolder();
            // The extension is in upper case, yet the output is still Psalm.txt.
            string song = Path.Combine(dir, "Psalm.DOC");
            File.WriteAllText(song, "Oh Lord\nE  A\nla\n");

            using (Form1 form = new Form1())
            {
                form.Show();
                ((RadioButton)form.Controls["rbNao"]).PerformClick();

                Assert.True(form.Controls["pbSemTitulo"].Visible);
                Assert.False(form.Controls["pbComTitulo"].Visible);

                Import(form, "\"" + song + "\"");

                // With no title inside, TITULO takes the file name, TITULO2 stays empty and the
                // first line stays in the body.
                Assert.Equal("<TITULO>Psalm</TITULO><TITULO2></TITULO2><TOM>E</TOM><MUSICA>"
                    + "Oh Lord\r\rE  A\r\rla\r\r </MUSICA>\n", File.ReadAllText(Path.Combine(dir, "Psalm.txt")));
            }
        }

        private static string NewFolder()
        {
            // A random name under the temp folder keeps each test's files apart.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static void MakeDocx(string path, params string[] paragraphs)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                // Each string becomes one paragraph holding a single run, so an empty string gives
                // an empty paragraph.
                doc.AddMainDocumentPart().Document = new W.Document(new W.Body(
                    paragraphs.Select(text => new W.Paragraph(new W.Run(new W.Text(text))))));
            }
        }

        /// <summary>
        /// Clicks Import and answers Mono's file dialog, a form of its own, from a timer.
        /// </summary>
        private static void Import(Form1 form, string fileNames)
        {
            // The ticks are handled while the dialog's own message loop runs, which is how the
            // test reaches the dialog at all.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                // Any open form other than the main one is taken to be the file dialog; ToList
                // copies the list first, because pressing Open closes the dialog and changes
                // OpenForms.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    // The editable drop-down combo box is the name box, searched for among all
                    // nested controls.
                    ComboBox fileNameBox = All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    // Stopped before Open is pressed, so that a later tick cannot answer a second
                    // time.
                    timer.Stop();
                    fileNameBox.Text = fileNames;
                    All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
                }
            };
            timer.Start();
            ((Button)form.Controls["btn_importar"]).PerformClick();
            timer.Dispose();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Yields each control and then its descendants, depth first, so controls inside panels
            // are found too.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
