/*
 * Identifies one known person from several fingers. The constructor splits that person's enrolled
 * fingerprints into single-finger candidates, and handleInput matches each scanned image against
 * them with SourceAFIS. For each finger, the best score seen and the template that produced it are
 * kept in scores and fingerprints, indexed by finger value minus one. checkScoreConditions turns
 * those scores into the hand display and decides when recognition is complete. After that, the
 * closed flag makes further input do nothing. getBestMatch and getId read the results out
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceAFIS.Simple;
using System.Linq;

namespace Acolhe_bioregistration
{
    public partial class MultiFingerRecognition : Form
    {
        AfisEngine afis;
        /// <summary>
        /// Holds one candidate per finger slot. Slots with no usable template stay null and are
        /// filtered out before Identify.
        /// </summary>
        Person[] probes = new Person[10];
        
        /// <summary>
        /// A finger at or above 35.5 counts toward the three-finger rule, and one at or above 30
        /// counts toward the five-finger rule.
        /// </summary>
        private float fingers3Minscore = 35.5f;
        private float fingers5Minscore = 30;
        /// <summary>
        /// Best score per finger slot, starting at zero; fingerprints holds the scan template that
        /// produced it.
        /// </summary>
        float[] scores = new float[11];
        byte[][] fingerprints = new byte[11][];
        /// <summary>
        /// A single finger at or above this score completes recognition on its own.
        /// </summary>
        int regularThreshold;
        /// <summary>
        /// Set once recognition completes or the form closes; handleInput ignores images from then
        /// on.
        /// </summary>
        public bool closed = false;

        int pacientId;
        
        public MultiFingerRecognition(Person probe, int regularThreshold)
        {
            this.InitializeComponent();

            afis = new AfisEngine();
            // Identify reports only candidates reaching this score.
            afis.Threshold = fingers5Minscore;
            
            // Caps the single-finger threshold at 44; a lower value from the caller is kept as
            // given.
            this.regularThreshold = Math.Min(44, regularThreshold);

            foreach (var fp in probe.Fingerprints)
            {
                if (fp == null) continue;
                // Skips fingerprints with no template or no specific finger, because the finger
                // decides the slot.
                if (fp.Template != null && !Finger.Any.Equals(fp.Finger))
                {

                    Person p = new Person();
                    // The Id records the slot, so a candidate returned by Identify maps straight
                    // back to its scores entry; a finger value of 3 gives Id and slot 2.
                    p.Id = ((int)fp.Finger) - 1;
                    Fingerprint f2 = fp.Clone();
                    // Relabelled Any to match the label given to each scan in handleInput.
                    f2.Finger = Finger.Any;
                    p.Fingerprints.Add(f2);
                    probes[(int)fp.Finger - 1] = p;
                }
            }

            pacientId = probe.Id;
        }

        /// <summary>
        /// Extracts a template from the scan, credits the best-matching finger, updates the preview
        /// and certainty text, and closes the form once checkScoreConditions is satisfied.
        /// </summary>
        public void handleInput(Bitmap image)
        {
            if (this.closed) return;
            Fingerprint f = new Fingerprint();
            this.pictureBox_fp.Image = image;

            f.Finger = Finger.Any;
            f.AsBitmap = image;

            Person pq = new Person();
            pq.Fingerprints.Add(f);
            this.afis.Extract(pq);

            // Only candidates reaching afis.Threshold come back; with none, the scan changes
            // nothing but the preview.
            List<Person> persons = afis.Identify(pq, probes.Where(p => p != null)).ToList();

            if (persons != null && persons.Count > 0)
            {
                // Only the first candidate is scored and credited.
                Person p = persons[0];
                float score = this.afis.Verify(p, pq);
                
                // Between 35.5 and regularThreshold, certainty is the score's share of
                // regularThreshold, so 40 against 44 shows about 90.9%. Otherwise the score is
                // mapped from 18..43 onto 0..100 and clamped: 30 shows 48%, and 50 would give 128
                // but shows 100.
                if (score > fingers3Minscore && score < regularThreshold) {
                    this.label_score.Text = String.Format("Certeza: {0}%", (score / regularThreshold) * 100);
                }
                else
                {
                    this.label_score.Text = String.Format("Certeza: {0}%", Math.Max(0,Math.Min(100,100*(score-18)/25)));
                }

                if (score < fingers5Minscore)
                {
                    pictureBox1_overlay.Image = global::Acolhe_bioregistration.Properties.Resources.Red;
                }
                else
                {
                    pictureBox1_overlay.Image = global::Acolhe_bioregistration.Properties.Resources.Green;
                }

                // Only an improvement replaces the stored score and template, so a weaker later
                // scan never lowers a finger's best.
                if (scores[p.Id] < score) {
                    scores[p.Id] = score;
                    fingerprints[p.Id] = pq.Fingerprints[0].Template;
                    if (score >= fingers5Minscore)
                    {
                        pictureBox1_overlay.Image = global::Acolhe_bioregistration.Properties.Resources.Green;
                    }
                    else
                    {
                        pictureBox1_overlay.Image = global::Acolhe_bioregistration.Properties.Resources.Red;
                    }
                }

                // checkScoreConditions has already set closed, so scans arriving while the message
                // box is open are ignored.
                if (score >= fingers5Minscore && this.checkScoreConditions())
                {
                    this.Close();
                    MessageBox.Show("Reconhecido!");
                }
            }
        }

        public int getId()
        {
            return pacientId;
        }

        /// <summary>
        /// Returns the highest stored score, truncated to int, and its template; ties go to the
        /// lowest slot. With no match yet, fitness is 0 and minutea is whatever slot 0 holds, which
        /// may be null.
        /// </summary>
        public void getBestMatch(out int fitness, out byte[] minutea)
        {
            float maxScore = 0;
            int index = 0;
            for (int i = 0; i < this.scores.Length; i++)
            {
                if (scores[i] > maxScore)
                {
                    maxScore = scores[i];
                    index = i;
                }
            }
            fitness = (int)maxScore;
            minutea = fingerprints[index];
        }

        /// <summary>
        /// Marks and counts fingers at the 30 and 35.5 levels. Succeeds when one finger reaches
        /// regularThreshold, three reach 35.5, or five reach 30.
        /// </summary>
        public bool checkScoreConditions()
        {
            int num3matches = 0; int num5matches = 0;
            for (int i = 0; i < this.scores.Length; i++)
            {
                if ( scores[i] >= fingers5Minscore)
                {
                    // Runs before the 35.5 check so that check can overwrite the image for
                    // stronger fingers.
                    this.updateImage(i + 1, false);
                    num5matches++;
                }
                if ( scores[i] >= fingers3Minscore)
                {
                    this.updateImage(i + 1, true);
                    num3matches++;
                }
                // Returns before later slots are marked and before the progress bars are updated.
                if (scores[i] >= this.regularThreshold)
                {
                    closed = true;
                    return true;
                }
            }

            // Integer percentage of the goal: two of five gives 40 and one of three gives 33,
            // while the Min keeps counts above the goal at 100.
            progressBar_5.Value = Math.Min(Math.Max(0, 100 * num5matches / 5), 100);
            progressBar_3.Value = Math.Min(Math.Max(0, 100 * num3matches / 3), 100);

            if (num3matches >= 3)
            {
                closed = true;
                return true;
            }

            if (num5matches >= 5)
            {
                closed = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the image for fingers 1 to 10, using the y variant for the five-finger level and
        /// the plain one for the three-finger level; other numbers do nothing.
        /// </summary>
        private void updateImage(int finger, bool finger3)
        {
            switch(finger)
            {
                case 1:
                    finger1.Visible = true;
                    finger1.Image = (finger3) ? global::Acolhe_bioregistration.Properties.Resources._1 : global::Acolhe_bioregistration.Properties.Resources._1y;
                    break;
                case 2:
                    finger2.Visible = true;
                    finger2.Image = (finger3) ? global::Acolhe_bioregistration.Properties.Resources._2 : global::Acolhe_bioregistration.Properties.Resources._2y;
                    break;
                case 3:
                    this.finger3.Visible = true;
                    this.finger3.Image = (finger3) ? global::Acolhe_bioregistration.Properties.Resources._3 : global::Acolhe_bioregistration.Properties.Resources._3y;
                    break;
                case 4:
                    finger4.Visible = true;
                    finger4.Image = (finger3) ? global::Acolhe_bioregistration.Properties.Resources._4 : global::Acolhe_bioregistration.Properties.Resources._4y;
                    break;
                case 5:
                    finger5.Visible = true;
                    finger5.Image = (finger3) ? global::Acolhe_bioregistration.Properties.Resources._5 : global::Acolhe_bioregistration.Properties.Resources._5y;
                    break;
                case 6:
                    finger6.Visible = true;
                    finger6.Image = (finger3) ? global::Acolhe_bioregistration.Properties.Resources._6 : global::Acolhe_bioregistration.Properties.Resources._6y;
                    break;
                case 7:
                    finger7.Visible = true;
                    finger7.Image = (finger3) ? global::Acolhe_bioregistration.Properties.Resources._7 : global::Acolhe_bioregistration.Properties.Resources._7y;
                    break;
                case 8:
                    finger8.Visible = true;
                    finger8.Image = (finger3) ? global::Acolhe_bioregistration.Properties.Resources._8 : global::Acolhe_bioregistration.Properties.Resources._8y;
                    break;
                case 9:
                    finger9.Visible = true;
                    finger9.Image = (finger3) ? global::Acolhe_bioregistration.Properties.Resources._9 : global::Acolhe_bioregistration.Properties.Resources._9y;
                    break;
                case 10:
                    finger10.Visible = true;
                    finger10.Image = (finger3) ? global::Acolhe_bioregistration.Properties.Resources._10 : global::Acolhe_bioregistration.Properties.Resources._10y;
                    break;
            }
        }

        private void MultiFingerRecognition_Load(object sender, EventArgs e)
        {
            // Reparenting the overlay onto the preview lets its transparent background show the
            // scan beneath it; the overlay stays empty until the first match.
            this.pictureBox1_overlay.BackColor = Color.Transparent;
            this.pictureBox1_overlay.Parent = pictureBox_fp;
            this.pictureBox1_overlay.Location = new Point(0, 0);
            this.pictureBox1_overlay.Image = null;
            // Subscribing here means every way of closing the form sets closed.
            this.FormClosing += MultiFingerRecognition_FormClosing;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void MultiFingerRecognition_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.closed = true;
        }

    }
}
