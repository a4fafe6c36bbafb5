namespace IxsaBex
{
    partial class frmLoginIxsaBex
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLoginIxsaBex));
            this.lblCommentaire = new System.Windows.Forms.Label();
            this.btnPremierInstallation = new System.Windows.Forms.Button();
            this.btnMettreAJour = new System.Windows.Forms.Button();
            this.btnForcerMiseAJour = new System.Windows.Forms.Button();
            this.txtlog = new System.Windows.Forms.TextBox();
            this.lblLog = new System.Windows.Forms.Label();
            this.lblHelp = new System.Windows.Forms.Label();
            this.btnAnnuler = new System.Windows.Forms.Button();
            this.btnRelancer = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelGauche = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelCentre = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelDroite = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnManuel = new System.Windows.Forms.Button();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCommentaire
            // 
            this.lblCommentaire.AutoSize = true;
            this.lblCommentaire.Location = new System.Drawing.Point(13, 13);
            this.lblCommentaire.Name = "lblCommentaire";
            this.lblCommentaire.Size = new System.Drawing.Size(309, 39);
            this.lblCommentaire.TabIndex = 0;
            this.lblCommentaire.Text = "Ce module met à jour tous les modules Gips, Gips Forms et BRINEBEX \r\nde votre PC (et si nécessaire la DB de votre école).\r\nIl a besoin d’une connexion Internet.\r\n";
            // 
            // btnPremierInstallation
            // 
            this.btnPremierInstallation.Enabled = false;
            this.btnPremierInstallation.Location = new System.Drawing.Point(97, 66);
            this.btnPremierInstallation.Name = "btnPremierInstallation";
            this.btnPremierInstallation.Size = new System.Drawing.Size(145, 23);
            this.btnPremierInstallation.TabIndex = 1;
            this.btnPremierInstallation.Text = "Première installation";
            this.btnPremierInstallation.UseVisualStyleBackColor = true;
            this.btnPremierInstallation.Visible = false;
            this.btnPremierInstallation.Click += new System.EventHandler(this.btnPremierInstallation_Click);
            // 
            // btnMettreAJour
            // 
            this.btnMettreAJour.Enabled = false;
            this.btnMettreAJour.Location = new System.Drawing.Point(97, 79);
            this.btnMettreAJour.Name = "btnMettreAJour";
            this.btnMettreAJour.Size = new System.Drawing.Size(145, 23);
            this.btnMettreAJour.TabIndex = 2;
            this.btnMettreAJour.Text = "Mettre à jour";
            this.btnMettreAJour.UseVisualStyleBackColor = true;
            this.btnMettreAJour.Visible = false;
            this.btnMettreAJour.Click += new System.EventHandler(this.btnMettreAJour_Click);
            // 
            // btnForcerMiseAJour
            // 
            this.btnForcerMiseAJour.Location = new System.Drawing.Point(97, 105);
            this.btnForcerMiseAJour.Name = "btnForcerMiseAJour";
            this.btnForcerMiseAJour.Size = new System.Drawing.Size(145, 23);
            this.btnForcerMiseAJour.TabIndex = 3;
            this.btnForcerMiseAJour.Text = "Forcer mise à jour";
            this.btnForcerMiseAJour.UseVisualStyleBackColor = true;
            this.btnForcerMiseAJour.Visible = false;
            this.btnForcerMiseAJour.Click += new System.EventHandler(this.btnForcerMiseAJour_Click);
            // 
            // txtlog
            // 
            this.txtlog.Location = new System.Drawing.Point(19, 143);
            this.txtlog.Multiline = true;
            this.txtlog.Name = "txtlog";
            this.txtlog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtlog.Size = new System.Drawing.Size(306, 260);
            this.txtlog.TabIndex = 4;
            // 
            // lblLog
            // 
            this.lblLog.AutoSize = true;
            this.lblLog.Location = new System.Drawing.Point(19, 127);
            this.lblLog.Name = "lblLog";
            this.lblLog.Size = new System.Drawing.Size(31, 13);
            this.lblLog.TabIndex = 5;
            this.lblLog.Text = "Log :";
            // 
            // lblHelp
            // 
            this.lblHelp.AutoSize = true;
            this.lblHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHelp.Location = new System.Drawing.Point(51, 435);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(236, 13);
            this.lblHelp.TabIndex = 6;
            this.lblHelp.Text = "En cas de problème : helpdesk.gips@support.example";
            // 
            // btnAnnuler
            // 
            this.btnAnnuler.Location = new System.Drawing.Point(233, 409);
            this.btnAnnuler.Name = "btnAnnuler";
            this.btnAnnuler.Size = new System.Drawing.Size(89, 23);
            this.btnAnnuler.TabIndex = 7;
            this.btnAnnuler.Text = "Fermer";
            this.btnAnnuler.UseVisualStyleBackColor = true;
            this.btnAnnuler.Click += new System.EventHandler(this.btnAnnuler_Click);
            // 
            // btnRelancer
            // 
            this.btnRelancer.Location = new System.Drawing.Point(19, 409);
            this.btnRelancer.Name = "btnRelancer";
            this.btnRelancer.Size = new System.Drawing.Size(99, 23);
            this.btnRelancer.TabIndex = 8;
            this.btnRelancer.Text = "Relancer l'update";
            this.btnRelancer.UseVisualStyleBackColor = true;
            this.btnRelancer.Click += new System.EventHandler(this.btnRelancer_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelGauche,
            this.toolStripStatusLabelCentre,
            this.toolStripStatusLabelDroite});
            this.statusStrip.Location = new System.Drawing.Point(0, 469);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(342, 22);
            this.statusStrip.TabIndex = 9;
            this.statusStrip.Text = "statusStrip";
            // 
            // toolStripStatusLabelGauche
            // 
            this.toolStripStatusLabelGauche.Name = "toolStripStatusLabelGauche";
            this.toolStripStatusLabelGauche.Size = new System.Drawing.Size(107, 17);
            this.toolStripStatusLabelGauche.Text = "Utilisateur inconnu";
            this.toolStripStatusLabelGauche.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabelCentre
            // 
            this.toolStripStatusLabelCentre.Name = "toolStripStatusLabelCentre";
            this.toolStripStatusLabelCentre.Size = new System.Drawing.Size(175, 17);
            this.toolStripStatusLabelCentre.Spring = true;
            // 
            // toolStripStatusLabelDroite
            // 
            this.toolStripStatusLabelDroite.Name = "toolStripStatusLabelDroite";
            this.toolStripStatusLabelDroite.Size = new System.Drawing.Size(45, 17);
            this.toolStripStatusLabelDroite.Text = "Version";
            this.toolStripStatusLabelDroite.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnManuel
            // 
            this.btnManuel.Location = new System.Drawing.Point(138, 409);
            this.btnManuel.Name = "btnManuel";
            this.btnManuel.Size = new System.Drawing.Size(89, 23);
            this.btnManuel.TabIndex = 10;
            this.btnManuel.Text = "Manuel Update";
            this.btnManuel.UseVisualStyleBackColor = true;
            this.btnManuel.Click += new System.EventHandler(this.btnManuel_Click);
            // 
            // frmLoginIxsaBex
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(342, 491);
            this.Controls.Add(this.btnManuel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.btnRelancer);
            this.Controls.Add(this.btnForcerMiseAJour);
            this.Controls.Add(this.btnAnnuler);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.lblLog);
            this.Controls.Add(this.txtlog);
            this.Controls.Add(this.btnMettreAJour);
            this.Controls.Add(this.btnPremierInstallation);
            this.Controls.Add(this.lblCommentaire);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLoginIxsaBex";
            this.Text = "BRINEBEX Update/Gips Update - Etape 1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmLoginIxsaBex_FormClosing);
            this.Load += new System.EventHandler(this.Login_Load);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblCommentaire;
        private System.Windows.Forms.Button btnPremierInstallation;
        private System.Windows.Forms.Button btnMettreAJour;
        private System.Windows.Forms.Button btnForcerMiseAJour;
        private System.Windows.Forms.TextBox txtlog;
        private System.Windows.Forms.Label lblLog;
        private System.Windows.Forms.Label lblHelp;
        private System.Windows.Forms.Button btnAnnuler;
        private System.Windows.Forms.Button btnRelancer;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelGauche;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelDroite;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelCentre;
        private System.Windows.Forms.Button btnManuel;
    }
}
