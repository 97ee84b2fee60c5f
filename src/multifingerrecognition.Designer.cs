namespace Acolhe_bioregistration
{
    partial class MultiFingerRecognition
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiFingerRecognition));
            this.pictureBox_fp = new System.Windows.Forms.PictureBox();
            this.pictureBox1_overlay = new System.Windows.Forms.PictureBox();
            this.progressBar_3 = new System.Windows.Forms.ProgressBar();
            this.progressBar_5 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox_hand = new System.Windows.Forms.PictureBox();
            this.label_score = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.finger1 = new System.Windows.Forms.PictureBox();
            this.finger3 = new System.Windows.Forms.PictureBox();
            this.finger5 = new System.Windows.Forms.PictureBox();
            this.finger7 = new System.Windows.Forms.PictureBox();
            this.finger9 = new System.Windows.Forms.PictureBox();
            this.finger2 = new System.Windows.Forms.PictureBox();
            this.finger4 = new System.Windows.Forms.PictureBox();
            this.finger6 = new System.Windows.Forms.PictureBox();
            this.finger8 = new System.Windows.Forms.PictureBox();
            this.finger10 = new System.Windows.Forms.PictureBox();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_fp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1_overlay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_hand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox_fp
            // 
            this.pictureBox_fp.Location = new System.Drawing.Point(562, 11);
            this.pictureBox_fp.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox_fp.MinimumSize = new System.Drawing.Size(112, 121);
            this.pictureBox_fp.Name = "pictureBox_fp";
            this.pictureBox_fp.Size = new System.Drawing.Size(150, 188);
            this.pictureBox_fp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_fp.TabIndex = 4;
            this.pictureBox_fp.TabStop = false;
            // 
            // pictureBox1_overlay
            // 
            this.pictureBox1_overlay.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox1_overlay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1_overlay.Image = global::Acolhe_bioregistration.Properties.Resources.Red;
            this.pictureBox1_overlay.InitialImage = null;
            this.pictureBox1_overlay.Location = new System.Drawing.Point(562, 11);
            this.pictureBox1_overlay.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox1_overlay.MinimumSize = new System.Drawing.Size(112, 122);
            this.pictureBox1_overlay.Name = "pictureBox1_overlay";
            this.pictureBox1_overlay.Size = new System.Drawing.Size(150, 188);
            this.pictureBox1_overlay.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1_overlay.TabIndex = 6;
            this.pictureBox1_overlay.TabStop = false;
            // 
            // progressBar_3
            // 
            this.progressBar_3.Location = new System.Drawing.Point(153, 318);
            this.progressBar_3.Name = "progressBar_3";
            this.progressBar_3.Size = new System.Drawing.Size(198, 15);
            this.progressBar_3.TabIndex = 7;
            // 
            // progressBar_5
            // 
            this.progressBar_5.Location = new System.Drawing.Point(153, 335);
            this.progressBar_5.Name = "progressBar_5";
            this.progressBar_5.Size = new System.Drawing.Size(198, 15);
            this.progressBar_5.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-1, 318);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(148, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Reconhecendo com 3 dedos:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(-1, 334);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(148, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Reconhecendo com 5 dedos:";
            // 
            // pictureBox_hand
            // 
            this.pictureBox_hand.Image = global::Acolhe_bioregistration.Properties.Resources.any;
            this.pictureBox_hand.Location = new System.Drawing.Point(286, 11);
            this.pictureBox_hand.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox_hand.MinimumSize = new System.Drawing.Size(112, 121);
            this.pictureBox_hand.Name = "pictureBox_hand";
            this.pictureBox_hand.Size = new System.Drawing.Size(272, 272);
            this.pictureBox_hand.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_hand.TabIndex = 11;
            this.pictureBox_hand.TabStop = false;
            // 
            // label_score
            // 
            this.label_score.AutoSize = true;
            this.label_score.Location = new System.Drawing.Point(0, 348);
            this.label_score.Name = "label_score";
            this.label_score.Size = new System.Drawing.Size(10, 13);
            this.label_score.TabIndex = 14;
            this.label_score.Text = "-";
            // 
            // button3
            // 
            this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button3.Location = new System.Drawing.Point(562, 299);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(152, 62);
            this.button3.TabIndex = 15;
            this.button3.Text = "Fechar";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // finger1
            // 
            this.finger1.Image = global::Acolhe_bioregistration.Properties.Resources._1;
            this.finger1.Location = new System.Drawing.Point(286, 11);
            this.finger1.Margin = new System.Windows.Forms.Padding(2);
            this.finger1.Name = "finger1";
            this.finger1.Size = new System.Drawing.Size(63, 272);
            this.finger1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.finger1.TabIndex = 16;
            this.finger1.TabStop = false;
            this.finger1.Visible = false;
            // 
            // finger3
            // 
            this.finger3.Image = global::Acolhe_bioregistration.Properties.Resources._3;
            this.finger3.Location = new System.Drawing.Point(349, 11);
            this.finger3.Margin = new System.Windows.Forms.Padding(2);
            this.finger3.Name = "finger3";
            this.finger3.Size = new System.Drawing.Size(54, 272);
            this.finger3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.finger3.TabIndex = 17;
            this.finger3.TabStop = false;
            this.finger3.Visible = false;
            // 
            // finger5
            // 
            this.finger5.Image = global::Acolhe_bioregistration.Properties.Resources._5;
            this.finger5.Location = new System.Drawing.Point(403, 11);
            this.finger5.Margin = new System.Windows.Forms.Padding(2);
            this.finger5.Name = "finger5";
            this.finger5.Size = new System.Drawing.Size(49, 272);
            this.finger5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.finger5.TabIndex = 18;
            this.finger5.TabStop = false;
            this.finger5.Visible = false;
            // 
            // finger7
            // 
            this.finger7.Image = global::Acolhe_bioregistration.Properties.Resources._7;
            this.finger7.Location = new System.Drawing.Point(452, 11);
            this.finger7.Margin = new System.Windows.Forms.Padding(2);
            this.finger7.Name = "finger7";
            this.finger7.Size = new System.Drawing.Size(44, 272);
            this.finger7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.finger7.TabIndex = 19;
            this.finger7.TabStop = false;
            this.finger7.Visible = false;
            // 
            // finger9
            // 
            this.finger9.Image = global::Acolhe_bioregistration.Properties.Resources._9;
            this.finger9.Location = new System.Drawing.Point(496, 11);
            this.finger9.Margin = new System.Windows.Forms.Padding(2);
            this.finger9.Name = "finger9";
            this.finger9.Size = new System.Drawing.Size(62, 272);
            this.finger9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.finger9.TabIndex = 20;
            this.finger9.TabStop = false;
            this.finger9.Visible = false;
            // 
            // finger2
            // 
            this.finger2.Image = global::Acolhe_bioregistration.Properties.Resources._2;
            this.finger2.Location = new System.Drawing.Point(212, 11);
            this.finger2.Margin = new System.Windows.Forms.Padding(2);
            this.finger2.Name = "finger2";
            this.finger2.Size = new System.Drawing.Size(63, 272);
            this.finger2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.finger2.TabIndex = 25;
            this.finger2.TabStop = false;
            this.finger2.Visible = false;
            // 
            // finger4
            // 
            this.finger4.Image = global::Acolhe_bioregistration.Properties.Resources._4;
            this.finger4.Location = new System.Drawing.Point(158, 11);
            this.finger4.Margin = new System.Windows.Forms.Padding(2);
            this.finger4.Name = "finger4";
            this.finger4.Size = new System.Drawing.Size(54, 272);
            this.finger4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.finger4.TabIndex = 24;
            this.finger4.TabStop = false;
            this.finger4.Visible = false;
            // 
            // finger6
            // 
            this.finger6.Image = global::Acolhe_bioregistration.Properties.Resources._6;
            this.finger6.Location = new System.Drawing.Point(109, 11);
            this.finger6.Margin = new System.Windows.Forms.Padding(2);
            this.finger6.Name = "finger6";
            this.finger6.Size = new System.Drawing.Size(49, 272);
            this.finger6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.finger6.TabIndex = 23;
            this.finger6.TabStop = false;
            this.finger6.Visible = false;
            // 
            // finger8
            // 
            this.finger8.Image = global::Acolhe_bioregistration.Properties.Resources._8;
            this.finger8.Location = new System.Drawing.Point(65, 11);
            this.finger8.Margin = new System.Windows.Forms.Padding(2);
            this.finger8.Name = "finger8";
            this.finger8.Size = new System.Drawing.Size(44, 272);
            this.finger8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.finger8.TabIndex = 22;
            this.finger8.TabStop = false;
            this.finger8.Visible = false;
            // 
            // finger10
            // 
            this.finger10.Image = global::Acolhe_bioregistration.Properties.Resources._10;
            this.finger10.Location = new System.Drawing.Point(3, 11);
            this.finger10.Margin = new System.Windows.Forms.Padding(2);
            this.finger10.Name = "finger10";
            this.finger10.Size = new System.Drawing.Size(62, 272);
            this.finger10.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.finger10.TabIndex = 21;
            this.finger10.TabStop = false;
            this.finger10.Visible = false;
            // 
            // pictureBox11
            // 
            this.pictureBox11.Image = global::Acolhe_bioregistration.Properties.Resources.right;
            this.pictureBox11.Location = new System.Drawing.Point(3, 11);
            this.pictureBox11.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox11.MinimumSize = new System.Drawing.Size(112, 121);
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.Size = new System.Drawing.Size(272, 272);
            this.pictureBox11.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox11.TabIndex = 26;
            this.pictureBox11.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 285);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(412, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "Amarelo: Reconhecido com certeza baixa, mas contando como \"um de cinco dedos\".";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 298);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(508, 13);
            this.label4.TabIndex = 28;
            this.label4.Text = "Verde: Reconhecido com certeza média, mas contando como \"um de tres dedos\" e \"um" +
    " de cinco dedos\".";
            // 
            // MultiFingerRecognition
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button3;
            this.ClientSize = new System.Drawing.Size(716, 364);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.finger2);
            this.Controls.Add(this.finger4);
            this.Controls.Add(this.finger6);
            this.Controls.Add(this.finger8);
            this.Controls.Add(this.finger10);
            this.Controls.Add(this.finger9);
            this.Controls.Add(this.finger7);
            this.Controls.Add(this.finger5);
            this.Controls.Add(this.finger3);
            this.Controls.Add(this.finger1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.label_score);
            this.Controls.Add(this.pictureBox_hand);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar_5);
            this.Controls.Add(this.progressBar_3);
            this.Controls.Add(this.pictureBox1_overlay);
            this.Controls.Add(this.pictureBox_fp);
            this.Controls.Add(this.pictureBox11);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultiFingerRecognition";
            this.Text = "Reconhecendo acolhido..";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.MultiFingerRecognition_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_fp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1_overlay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_hand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.finger10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox_fp;
        private System.Windows.Forms.PictureBox pictureBox1_overlay;
        private System.Windows.Forms.ProgressBar progressBar_3;
        private System.Windows.Forms.ProgressBar progressBar_5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox_hand;
        private System.Windows.Forms.Label label_score;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.PictureBox finger1;
        private System.Windows.Forms.PictureBox finger3;
        private System.Windows.Forms.PictureBox finger5;
        private System.Windows.Forms.PictureBox finger7;
        private System.Windows.Forms.PictureBox finger9;
        private System.Windows.Forms.PictureBox finger2;
        private System.Windows.Forms.PictureBox finger4;
        private System.Windows.Forms.PictureBox finger6;
        private System.Windows.Forms.PictureBox finger8;
        private System.Windows.Forms.PictureBox finger10;
        private System.Windows.Forms.PictureBox pictureBox11;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
    }
}
