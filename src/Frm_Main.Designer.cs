namespace GPS_Viewer
{
    partial class Frm_Main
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_Main));
            this.btn_hotstart = new System.Windows.Forms.Button();
            this.btn_warmstart = new System.Windows.Forms.Button();
            this.btn_coldstart = new System.Windows.Forms.Button();
            this.btn_connect = new System.Windows.Forms.Button();
            this.btn_autoscan = new System.Windows.Forms.Button();
            this.lbl_baudrate = new System.Windows.Forms.Label();
            this.cbo_baudrate = new System.Windows.Forms.ComboBox();
            this.cbo_com = new System.Windows.Forms.ComboBox();
            this.lbl_com = new System.Windows.Forms.Label();
            this.timer_1s = new System.Windows.Forms.Timer(this.components);
            this.menu_main = new System.Windows.Forms.MenuStrip();
            this.menu_file = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_exit = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_rom = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_rom_config = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_rom_upgrade = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_command = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_reset = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_reset_hotstart = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_reset_warmstart = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_reset_coldstart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menu_reset_factory_reset = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_view = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_scatter_plot = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_nmea_save = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_help = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_about = new System.Windows.Forms.ToolStripMenuItem();
            this.txt_nmea = new System.Windows.Forms.RichTextBox();
            this.panel_device = new System.Windows.Forms.Panel();
            this.btn_refresh = new System.Windows.Forms.Button();
            this.panel_command = new System.Windows.Forms.Panel();
            this.btn_upgrade = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pic_info = new System.Windows.Forms.PictureBox();
            this.pic_radar = new System.Windows.Forms.PictureBox();
            this.pic_bar = new System.Windows.Forms.PictureBox();
            this.menu_main.SuspendLayout();
            this.panel_device.SuspendLayout();
            this.panel_command.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_info)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_radar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_bar)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_hotstart
            // 
            this.btn_hotstart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btn_hotstart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_hotstart.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_hotstart.ForeColor = System.Drawing.Color.Red;
            this.btn_hotstart.Location = new System.Drawing.Point(6, 0);
            this.btn_hotstart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_hotstart.Name = "btn_hotstart";
            this.btn_hotstart.Size = new System.Drawing.Size(70, 24);
            this.btn_hotstart.TabIndex = 6;
            this.btn_hotstart.Text = "Hot Start";
            this.btn_hotstart.UseVisualStyleBackColor = false;
            this.btn_hotstart.Click += new System.EventHandler(this.btn_hotstart_Click);
            // 
            // btn_warmstart
            // 
            this.btn_warmstart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btn_warmstart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_warmstart.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_warmstart.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.btn_warmstart.Location = new System.Drawing.Point(82, 0);
            this.btn_warmstart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_warmstart.Name = "btn_warmstart";
            this.btn_warmstart.Size = new System.Drawing.Size(80, 24);
            this.btn_warmstart.TabIndex = 5;
            this.btn_warmstart.Text = "Warm Start";
            this.btn_warmstart.UseVisualStyleBackColor = false;
            this.btn_warmstart.Click += new System.EventHandler(this.btn_warmstart_Click);
            // 
            // btn_coldstart
            // 
            this.btn_coldstart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btn_coldstart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_coldstart.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_coldstart.ForeColor = System.Drawing.Color.Blue;
            this.btn_coldstart.Location = new System.Drawing.Point(168, 0);
            this.btn_coldstart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_coldstart.Name = "btn_coldstart";
            this.btn_coldstart.Size = new System.Drawing.Size(75, 24);
            this.btn_coldstart.TabIndex = 4;
            this.btn_coldstart.Text = "Cold Start";
            this.btn_coldstart.UseVisualStyleBackColor = false;
            this.btn_coldstart.Click += new System.EventHandler(this.btn_coldstart_Click);
            // 
            // btn_connect
            // 
            this.btn_connect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.btn_connect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_connect.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_connect.ForeColor = System.Drawing.Color.White;
            this.btn_connect.Location = new System.Drawing.Point(325, -1);
            this.btn_connect.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_connect.Name = "btn_connect";
            this.btn_connect.Size = new System.Drawing.Size(80, 24);
            this.btn_connect.TabIndex = 18;
            this.btn_connect.Text = "Connect";
            this.btn_connect.UseVisualStyleBackColor = false;
            this.btn_connect.Click += new System.EventHandler(this.btn_connect_Click);
            // 
            // btn_autoscan
            // 
            this.btn_autoscan.BackColor = System.Drawing.Color.Black;
            this.btn_autoscan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_autoscan.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_autoscan.ForeColor = System.Drawing.Color.White;
            this.btn_autoscan.Location = new System.Drawing.Point(411, -1);
            this.btn_autoscan.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_autoscan.Name = "btn_autoscan";
            this.btn_autoscan.Size = new System.Drawing.Size(80, 24);
            this.btn_autoscan.TabIndex = 14;
            this.btn_autoscan.Text = "Auto Scan";
            this.btn_autoscan.UseVisualStyleBackColor = false;
            this.btn_autoscan.Click += new System.EventHandler(this.btn_autoscan_Click);
            // 
            // lbl_baudrate
            // 
            this.lbl_baudrate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_baudrate.Location = new System.Drawing.Point(164, 0);
            this.lbl_baudrate.Name = "lbl_baudrate";
            this.lbl_baudrate.Size = new System.Drawing.Size(65, 20);
            this.lbl_baudrate.TabIndex = 17;
            this.lbl_baudrate.Text = "Baud Rate";
            this.lbl_baudrate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbo_baudrate
            // 
            this.cbo_baudrate.BackColor = System.Drawing.Color.White;
            this.cbo_baudrate.CausesValidation = false;
            this.cbo_baudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbo_baudrate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbo_baudrate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbo_baudrate.FormattingEnabled = true;
            this.cbo_baudrate.Location = new System.Drawing.Point(249, -1);
            this.cbo_baudrate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbo_baudrate.Name = "cbo_baudrate";
            this.cbo_baudrate.Size = new System.Drawing.Size(70, 23);
            this.cbo_baudrate.TabIndex = 16;
            // 
            // cbo_com
            // 
            this.cbo_com.BackColor = System.Drawing.Color.White;
            this.cbo_com.CausesValidation = false;
            this.cbo_com.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbo_com.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbo_com.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbo_com.FormattingEnabled = true;
            this.cbo_com.Location = new System.Drawing.Point(88, -1);
            this.cbo_com.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbo_com.Name = "cbo_com";
            this.cbo_com.Size = new System.Drawing.Size(70, 23);
            this.cbo_com.TabIndex = 15;
            // 
            // lbl_com
            // 
            this.lbl_com.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_com.Location = new System.Drawing.Point(3, 0);
            this.lbl_com.Name = "lbl_com";
            this.lbl_com.Size = new System.Drawing.Size(65, 20);
            this.lbl_com.TabIndex = 13;
            this.lbl_com.Text = "COM Port";
            this.lbl_com.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timer_1s
            // 
            this.timer_1s.Interval = 1000;
            this.timer_1s.Tick += new System.EventHandler(this.timer_1s_Tick);
            // 
            // menu_main
            // 
            this.menu_main.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menu_main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_file,
            this.menu_rom,
            this.menu_command,
            this.menu_view,
            this.menu_help});
            this.menu_main.Location = new System.Drawing.Point(0, 0);
            this.menu_main.Name = "menu_main";
            this.menu_main.Size = new System.Drawing.Size(594, 24);
            this.menu_main.TabIndex = 24;
            this.menu_main.Text = "main_menu";
            // 
            // menu_file
            // 
            this.menu_file.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_exit});
            this.menu_file.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menu_file.Name = "menu_file";
            this.menu_file.Size = new System.Drawing.Size(39, 20);
            this.menu_file.Text = "&File";
            // 
            // menu_exit
            // 
            this.menu_exit.Name = "menu_exit";
            this.menu_exit.Size = new System.Drawing.Size(93, 22);
            this.menu_exit.Text = "&Exit";
            this.menu_exit.Click += new System.EventHandler(this.menu_exit_Click);
            // 
            // menu_rom
            // 
            this.menu_rom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_rom_config,
            this.menu_rom_upgrade});
            this.menu_rom.Name = "menu_rom";
            this.menu_rom.Size = new System.Drawing.Size(46, 20);
            this.menu_rom.Text = "&ROM";
            // 
            // menu_rom_config
            // 
            this.menu_rom_config.Name = "menu_rom_config";
            this.menu_rom_config.Size = new System.Drawing.Size(196, 22);
            this.menu_rom_config.Text = "Configure Parameters";
            this.menu_rom_config.Click += new System.EventHandler(this.menu_rom_config_Click);
            // 
            // menu_rom_upgrade
            // 
            this.menu_rom_upgrade.Name = "menu_rom_upgrade";
            this.menu_rom_upgrade.Size = new System.Drawing.Size(196, 22);
            this.menu_rom_upgrade.Text = "ROM Upgrade";
            this.menu_rom_upgrade.Click += new System.EventHandler(this.btn_upgrade_Click);
            // 
            // menu_command
            // 
            this.menu_command.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_reset});
            this.menu_command.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menu_command.Name = "menu_command";
            this.menu_command.Size = new System.Drawing.Size(78, 20);
            this.menu_command.Text = "&Command";
            // 
            // menu_reset
            // 
            this.menu_reset.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_reset_hotstart,
            this.menu_reset_warmstart,
            this.menu_reset_coldstart,
            this.toolStripSeparator1,
            this.menu_reset_factory_reset});
            this.menu_reset.Name = "menu_reset";
            this.menu_reset.Size = new System.Drawing.Size(107, 22);
            this.menu_reset.Text = "&Reset";
            // 
            // menu_reset_hotstart
            // 
            this.menu_reset_hotstart.Name = "menu_reset_hotstart";
            this.menu_reset_hotstart.Size = new System.Drawing.Size(149, 22);
            this.menu_reset_hotstart.Text = "Hot Start";
            this.menu_reset_hotstart.Click += new System.EventHandler(this.menu_reset_hotstart_Click);
            // 
            // menu_reset_warmstart
            // 
            this.menu_reset_warmstart.Name = "menu_reset_warmstart";
            this.menu_reset_warmstart.Size = new System.Drawing.Size(149, 22);
            this.menu_reset_warmstart.Text = "Warm Start";
            this.menu_reset_warmstart.Click += new System.EventHandler(this.menu_reset_warmstart_Click);
            // 
            // menu_reset_coldstart
            // 
            this.menu_reset_coldstart.Name = "menu_reset_coldstart";
            this.menu_reset_coldstart.Size = new System.Drawing.Size(149, 22);
            this.menu_reset_coldstart.Text = "Cold Start";
            this.menu_reset_coldstart.Click += new System.EventHandler(this.menu_reset_coldstart_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(146, 6);
            // 
            // menu_reset_factory_reset
            // 
            this.menu_reset_factory_reset.Name = "menu_reset_factory_reset";
            this.menu_reset_factory_reset.Size = new System.Drawing.Size(149, 22);
            this.menu_reset_factory_reset.Text = "Factory Reset";
            this.menu_reset_factory_reset.Click += new System.EventHandler(this.menu_reset_factory_reset_Click);
            // 
            // menu_view
            // 
            this.menu_view.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_scatter_plot,
            this.menu_nmea_save});
            this.menu_view.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menu_view.Name = "menu_view";
            this.menu_view.Size = new System.Drawing.Size(45, 20);
            this.menu_view.Text = "&View";
            // 
            // menu_scatter_plot
            // 
            this.menu_scatter_plot.Name = "menu_scatter_plot";
            this.menu_scatter_plot.Size = new System.Drawing.Size(178, 22);
            this.menu_scatter_plot.Text = "&Scatter Plot View";
            this.menu_scatter_plot.Click += new System.EventHandler(this.menu_scatter_plot_Click);
            // 
            // menu_nmea_save
            // 
            this.menu_nmea_save.Name = "menu_nmea_save";
            this.menu_nmea_save.Size = new System.Drawing.Size(178, 22);
            this.menu_nmea_save.Text = "&NMEA Control View";
            this.menu_nmea_save.Click += new System.EventHandler(this.menu_nmea_save_Click);
            // 
            // menu_help
            // 
            this.menu_help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_about});
            this.menu_help.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menu_help.Name = "menu_help";
            this.menu_help.Size = new System.Drawing.Size(45, 20);
            this.menu_help.Text = "&Help";
            // 
            // menu_about
            // 
            this.menu_about.Name = "menu_about";
            this.menu_about.Size = new System.Drawing.Size(105, 22);
            this.menu_about.Text = "&About";
            this.menu_about.Click += new System.EventHandler(this.menu_about_Click);
            // 
            // txt_nmea
            // 
            this.txt_nmea.BackColor = System.Drawing.Color.Black;
            this.txt_nmea.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_nmea.ForeColor = System.Drawing.Color.White;
            this.txt_nmea.Location = new System.Drawing.Point(442, 51);
            this.txt_nmea.Name = "txt_nmea";
            this.txt_nmea.ReadOnly = true;
            this.txt_nmea.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
            this.txt_nmea.Size = new System.Drawing.Size(152, 252);
            this.txt_nmea.TabIndex = 25;
            this.txt_nmea.Text = "";
            this.txt_nmea.WordWrap = false;
            // 
            // panel_device
            // 
            this.panel_device.Controls.Add(this.lbl_com);
            this.panel_device.Controls.Add(this.cbo_com);
            this.panel_device.Controls.Add(this.cbo_baudrate);
            this.panel_device.Controls.Add(this.btn_refresh);
            this.panel_device.Controls.Add(this.lbl_baudrate);
            this.panel_device.Controls.Add(this.btn_connect);
            this.panel_device.Controls.Add(this.btn_autoscan);
            this.panel_device.Location = new System.Drawing.Point(1, 27);
            this.panel_device.Name = "panel_device";
            this.panel_device.Size = new System.Drawing.Size(593, 24);
            this.panel_device.TabIndex = 26;
            // 
            // btn_refresh
            // 
            this.btn_refresh.FlatAppearance.BorderSize = 0;
            this.btn_refresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_refresh.Image = global::GPS_Viewer.Properties.Resources.Refresh;
            this.btn_refresh.Location = new System.Drawing.Point(66, 2);
            this.btn_refresh.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_refresh.Name = "btn_refresh";
            this.btn_refresh.Size = new System.Drawing.Size(16, 16);
            this.btn_refresh.TabIndex = 19;
            this.btn_refresh.UseVisualStyleBackColor = true;
            this.btn_refresh.Click += new System.EventHandler(this.btn_refresh_Click);
            // 
            // panel_command
            // 
            this.panel_command.Controls.Add(this.btn_upgrade);
            this.panel_command.Controls.Add(this.btn_hotstart);
            this.panel_command.Controls.Add(this.btn_warmstart);
            this.panel_command.Controls.Add(this.btn_coldstart);
            this.panel_command.Location = new System.Drawing.Point(1, 287);
            this.panel_command.Name = "panel_command";
            this.panel_command.Size = new System.Drawing.Size(440, 26);
            this.panel_command.TabIndex = 27;
            // 
            // btn_upgrade
            // 
            this.btn_upgrade.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btn_upgrade.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_upgrade.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_upgrade.ForeColor = System.Drawing.Color.Green;
            this.btn_upgrade.Location = new System.Drawing.Point(249, 0);
            this.btn_upgrade.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_upgrade.Name = "btn_upgrade";
            this.btn_upgrade.Size = new System.Drawing.Size(110, 24);
            this.btn_upgrade.TabIndex = 7;
            this.btn_upgrade.Text = "ROM Upgrade";
            this.btn_upgrade.UseVisualStyleBackColor = false;
            this.btn_upgrade.Click += new System.EventHandler(this.btn_upgrade_Click);
            // 
            // pic_info
            // 
            this.pic_info.BackColor = System.Drawing.Color.Black;
            this.pic_info.Location = new System.Drawing.Point(191, 51);
            this.pic_info.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pic_info.Name = "pic_info";
            this.pic_info.Size = new System.Drawing.Size(250, 160);
            this.pic_info.TabIndex = 5;
            this.pic_info.TabStop = false;
            this.pic_info.Paint += new System.Windows.Forms.PaintEventHandler(this.pic_info_Paint);
            // 
            // pic_radar
            // 
            this.pic_radar.BackColor = System.Drawing.Color.Black;
            this.pic_radar.Location = new System.Drawing.Point(1, 51);
            this.pic_radar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pic_radar.Name = "pic_radar";
            this.pic_radar.Size = new System.Drawing.Size(190, 160);
            this.pic_radar.TabIndex = 3;
            this.pic_radar.TabStop = false;
            this.pic_radar.Paint += new System.Windows.Forms.PaintEventHandler(this.pic_radar_Paint);
            // 
            // pic_bar
            // 
            this.pic_bar.BackColor = System.Drawing.Color.Black;
            this.pic_bar.Location = new System.Drawing.Point(1, 211);
            this.pic_bar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pic_bar.Name = "pic_bar";
            this.pic_bar.Size = new System.Drawing.Size(440, 75);
            this.pic_bar.TabIndex = 0;
            this.pic_bar.TabStop = false;
            this.pic_bar.Paint += new System.Windows.Forms.PaintEventHandler(this.pic_bar_Paint);
            // 
            // Frm_Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(594, 312);
            this.Controls.Add(this.panel_command);
            this.Controls.Add(this.panel_device);
            this.Controls.Add(this.txt_nmea);
            this.Controls.Add(this.pic_info);
            this.Controls.Add(this.pic_radar);
            this.Controls.Add(this.pic_bar);
            this.Controls.Add(this.menu_main);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GPS Viewer";
            this.Activated += new System.EventHandler(this.Frm_main_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_main_FormClosing);
            this.Load += new System.EventHandler(this.frm_main_Load);
            this.menu_main.ResumeLayout(false);
            this.menu_main.PerformLayout();
            this.panel_device.ResumeLayout(false);
            this.panel_command.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic_info)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_radar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_bar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pic_bar;
        private System.Windows.Forms.PictureBox pic_radar;
        private System.Windows.Forms.Button btn_hotstart;
        private System.Windows.Forms.Button btn_warmstart;
        private System.Windows.Forms.Button btn_coldstart;
        private System.Windows.Forms.PictureBox pic_info;
        private System.Windows.Forms.Button btn_refresh;
        private System.Windows.Forms.Button btn_connect;
        private System.Windows.Forms.Button btn_autoscan;
        private System.Windows.Forms.Label lbl_baudrate;
        private System.Windows.Forms.ComboBox cbo_baudrate;
        private System.Windows.Forms.ComboBox cbo_com;
        private System.Windows.Forms.Label lbl_com;
        private System.Windows.Forms.Timer timer_1s;
        private System.Windows.Forms.MenuStrip menu_main;
        private System.Windows.Forms.ToolStripMenuItem menu_file;
        private System.Windows.Forms.ToolStripMenuItem menu_exit;
        private System.Windows.Forms.ToolStripMenuItem menu_view;
        private System.Windows.Forms.ToolStripMenuItem menu_scatter_plot;
        private System.Windows.Forms.ToolStripMenuItem menu_nmea_save;
        private System.Windows.Forms.ToolStripMenuItem menu_help;
        private System.Windows.Forms.ToolStripMenuItem menu_about;
        private System.Windows.Forms.ToolStripMenuItem menu_command;
        private System.Windows.Forms.RichTextBox txt_nmea;
        private System.Windows.Forms.Panel panel_device;
        private System.Windows.Forms.Panel panel_command;
        private System.Windows.Forms.ToolStripMenuItem menu_reset;
        private System.Windows.Forms.ToolStripMenuItem menu_reset_hotstart;
        private System.Windows.Forms.ToolStripMenuItem menu_reset_warmstart;
        private System.Windows.Forms.ToolStripMenuItem menu_reset_coldstart;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menu_reset_factory_reset;
        private System.Windows.Forms.ToolStripMenuItem menu_rom;
        private System.Windows.Forms.ToolStripMenuItem menu_rom_config;
        private System.Windows.Forms.ToolStripMenuItem menu_rom_upgrade;
        private System.Windows.Forms.Button btn_upgrade;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
