/*
 * Hosts the small window that records incoming NMEA sentences to a file or plays a file back. The
 * radio buttons and the browse dialog choose a mode and a path, and these are saved to application
 * settings. Go, Go 4x, Pause and Stop drive one IPlayer that is built lazily and discarded
 * whenever the mode or path changes. In SAVE mode, sentences arrive from outside through
 * NMEA_Received. In PLAY mode, the player's location, satellite and sentence events are forwarded
 * to the parent Frm_Main. A player's Stoped event puts the buttons back in their idle state and
 * raises ClosedChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GPS_Viewer
{
    public class Frm_NMEA_Control : Form
    {
        /// <summary>
        /// Stays null until the first Go after init_parameter; its concrete type follows the mode
        /// that was current when init_player built it.
        /// </summary>
        private IPlayer _player;
        public delegate void RefreshStopDelegate();
        public NMEA_CONTROL_MODE mode;
        private Frm_Main _parent;
        private string _nmea_path;

        private IContainer components = null;
        private Label lbl_nmea_path;
        private Label txt_nmea_path;
        private Button btn_browse;
        private Button btn_go;
        private Button btn_pause;
        private Button btn_stop;
        private RadioButton radio_save;
        private RadioButton radio_play;
        private Button btn_go_4x;
        private SaveFileDialog saveFileDialog;
        private OpenFileDialog openFileDialog;
        private Label lbl_size;

        public Frm_NMEA_Control(Frm_Main parent) 
        {
            InitializeComponent();

            _parent = parent;
            _player = null;

            // This is only a starting value; the Load handler replaces it with the mode stored in
            // settings.
            mode = NMEA_CONTROL_MODE.SAVE;
        }

        public event ModeChangedEventHandler ModeChanged;
        protected void OnModeChanged(NMEAControlEventArgs e)
        {
            if (ModeChanged != null)
            {
                ModeChanged(this, e);
            }
        }

        public event EventHandler ClosedChanged;
        protected void OnClosedChanged(EventArgs e)
        {
            if (ClosedChanged != null)
            {
                ClosedChanged(this, e);
            }
        }

        private void Frm_NMEA_Control_Load(object sender, EventArgs e)
        {
            // Checking a radio here fires its CheckedChanged handler, but txt_nmea_path is still
            // empty at that point, so the handler does nothing. The explicit init_parameter below
            // is what applies the stored path. A stored mode that is neither SAVE nor PLAY leaves
            // both radios unchecked.
            this.mode = (NMEA_CONTROL_MODE)Properties.Settings.Default.NMEAControlMode;
            if (this.mode == NMEA_CONTROL_MODE.SAVE)
            {
                radio_save.Checked = true;
            }
            else if (this.mode == NMEA_CONTROL_MODE.PLAY)
            {
                radio_play.Checked = true;
            }
            if (Properties.Settings.Default.NMEAPath != null && Properties.Settings.Default.NMEAPath.Trim() != "")
            {
                txt_nmea_path.Text = Properties.Settings.Default.NMEAPath;
                init_parameter(this.mode, Properties.Settings.Default.NMEAPath);
            }
        }

        public void NMEA_Received(GPS_NMEA nmea) 
        {
            // The cast is valid because a player built in SAVE mode is always an NMEA_Saver. Any
            // mode change goes through init_parameter, which sets _player back to null, so a
            // player of the other type never lingers. Sentences are dropped until Go creates the
            // saver, and also while it is paused.
            if (_player != null && this.mode == NMEA_CONTROL_MODE.SAVE)
            {
                NMEA_Saver saver = (NMEA_Saver)_player;
                if (saver.state == NMEA_PLAYER_STATE.GO)
                {
                    saver.save(nmea);
                    lbl_size.Text = saver.ToString();
                }
            }
        }

        /// <summary>
        /// Drops the current player so that the next Go or Go 4x builds a new one for this mode and
        /// path. Go 4x is enabled only for playback.
        /// </summary>
        private void init_parameter(NMEA_CONTROL_MODE init_mode, string nmea_path)
        {
            this._player = null;
            this._nmea_path = nmea_path;
            this.mode = init_mode;

            btn_go.Enabled = true;
            if (this.mode == NMEA_CONTROL_MODE.PLAY)
            {
                btn_go_4x.Enabled = true;
            }
            else
            {
                btn_go_4x.Enabled = false;
            }
            save_parameter(init_mode, nmea_path);
        }

        private void save_parameter(NMEA_CONTROL_MODE mode, string nmea_path)
        {
            // An empty path is never persisted, so the settings keep the last non-empty choice.
            if (nmea_path != "")
            {
                Properties.Settings.Default.NMEAControlMode = (int)mode;
                Properties.Settings.Default.NMEAPath = nmea_path;
                Properties.Settings.Default.Save();
            }
        }

        private void btn_browse_Click(object sender, EventArgs e)
        {
            // Saving uses a save dialog, so the file may be new. Playback uses an open dialog with
            // CheckFileExists, so only an existing file can be picked.
            if (radio_save.Checked)
            {
                saveFileDialog.Filter = "NMEA files (*.txt)|*.txt";
                saveFileDialog.FileName = "NMEA.txt";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    txt_nmea_path.Text = saveFileDialog.FileName;
                    init_parameter(NMEA_CONTROL_MODE.SAVE, txt_nmea_path.Text);
                }
            }
            else if (radio_play.Checked) 
            {
                openFileDialog.Filter = "NMEA files (*.txt)|*.txt";
                openFileDialog.FileName = "NMEA.txt";
                openFileDialog.CheckFileExists = true;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    txt_nmea_path.Text = openFileDialog.FileName;
                    init_parameter(NMEA_CONTROL_MODE.PLAY, txt_nmea_path.Text);
                }
            }
        }

        /// <summary>
        /// Reuses an existing player, so resuming after Pause continues with the same object.
        /// ModeChanged is raised on every call, including resumes.
        /// </summary>
        private void init_player()
        {
            if (_player == null)
            {
                if (this.mode == NMEA_CONTROL_MODE.SAVE)
                {
                    _player = new NMEA_Saver(this._nmea_path);
                    _player.Stoped += new EventHandler(nmea_player_Stoped);
                }
                else if (this.mode == NMEA_CONTROL_MODE.PLAY)
                {
                    _player = new NMEA_Player(this._nmea_path);
                    _player.Stoped += new EventHandler(nmea_player_Stoped);
                    NMEA_Player player = (NMEA_Player)_player;
                    player.LocationChanged += new UpdatePositionEventHandler(nmea_player_LocationChanged);
                    player.SatellitesChanged += new UpdateSatellitesEventHandler(nmea_player_SatellitesChanged);
                    player.NMEAChanged += new UpdateNMEAEventHandler(nmea_player_NMEAChanged);
                }
            }
            NMEAControlEventArgs e = new NMEAControlEventArgs(mode);
            OnModeChanged(e);
        }

        /// <summary>
        /// Locks the mode, the radios and the browse button while the player runs.
        /// Refresh_Stop_State releases them once the player reports Stoped.
        /// </summary>
        private void btn_go_Click(object sender, EventArgs e)
        {
            init_player();
            _player.Go();
            btn_go.Enabled = false;
            btn_pause.Enabled = true;
            btn_stop.Enabled = true;
            radio_play.Enabled = false;
            radio_save.Enabled = false;
            btn_browse.Enabled = false;
        }

        private void btn_pause_Click(object sender, EventArgs e)
        {
            // Re-enables Go so that a later click resumes through init_player, which reuses this
            // player. Stop stays enabled.
            _player.Pause();
            btn_go.Enabled = true;
            btn_pause.Enabled = false;
        }

        private void btn_stop_Click(object sender, EventArgs e)
        {
            // The buttons are not reset here; that waits for the player's Stoped event, which
            // reaches Refresh_Stop_State.
            _player.Stop();
        }

        /// <summary>
        /// Only reachable in PLAY mode, because init_parameter disables this button otherwise. It
        /// passes 4 to the player's Go overload.
        /// </summary>
        private void btn_go_4x_Click(object sender, EventArgs e)
        {
            init_player();
            _player.Go(4);
            btn_go.Enabled = false;
            btn_pause.Enabled = true;
            btn_stop.Enabled = true;
            radio_play.Enabled = false;
            radio_save.Enabled = false;
            btn_browse.Enabled = false;
        }

        /// <summary>
        /// These three handlers pass playback events straight to the parent form's handlers, with
        /// the player as the sender.
        /// </summary>
        private void nmea_player_LocationChanged(object sender, GPSLocationEventArgs e)
        {
            _parent.LocationChangedHandler(sender, e);
        }

        private void nmea_player_SatellitesChanged(object sender, GPSSatellitesEventArgs e)
        {
            _parent.SatellitesChangedHandler(sender, e);
        }

        private void nmea_player_NMEAChanged(object sender, GPSNMEAEventArgs e)
        {
            _parent.NMEAChangedHandler(sender, e);
        }

        private void Refresh_Stop_State()
        {
            btn_go.Enabled = true;
            btn_pause.Enabled = false;
            btn_stop.Enabled = false;
            radio_play.Enabled = true;
            radio_save.Enabled = true;
            btn_browse.Enabled = true;

            OnClosedChanged(new EventArgs());
        }

        private void nmea_player_Stoped(object sender, EventArgs e)
        {
            // Invoke runs Refresh_Stop_State on the thread that owns the form's handle, whatever
            // thread raised Stoped.
            this.Invoke(new RefreshStopDelegate(Refresh_Stop_State));
        }

        private void radio_save_CheckedChanged(object sender, EventArgs e)
        {
            // Both radios fire CheckedChanged when the selection moves, but only the newly checked
            // one passes this test. Nothing happens until a path has been chosen.
            if (radio_save.Checked && txt_nmea_path.Text != "")
            {
                init_parameter(NMEA_CONTROL_MODE.SAVE, txt_nmea_path.Text);
            }
        }

        private void radio_play_CheckedChanged(object sender, EventArgs e)
        {
            if (radio_play.Checked && txt_nmea_path.Text != "")
            {
                init_parameter(NMEA_CONTROL_MODE.PLAY, txt_nmea_path.Text);
            }
        }

        private void Frm_NMEA_Control_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close only hides the form, so the instance, its chosen path and any
            // running player survive. The form can be shown again later.
            this.Visible = false;
            e.Cancel = true;
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Frm_NMEA_Control));
            this.lbl_nmea_path = new Label();
            this.txt_nmea_path = new Label();
            this.btn_browse = new Button();
            this.radio_save = new RadioButton();
            this.radio_play = new RadioButton();
            this.btn_go_4x = new Button();
            this.btn_stop = new Button();
            this.btn_pause = new Button();
            this.btn_go = new Button();
            this.saveFileDialog = new SaveFileDialog();
            this.openFileDialog = new OpenFileDialog();
            this.lbl_size = new Label();
            this.SuspendLayout();
            // 
            // lbl_nmea_path
            // 
            this.lbl_nmea_path.Location = new Point(12, 34);
            this.lbl_nmea_path.Name = "lbl_nmea_path";
            this.lbl_nmea_path.Size = new Size(70, 20);
            this.lbl_nmea_path.TabIndex = 0;
            this.lbl_nmea_path.Text = "NMEA File";
            this.lbl_nmea_path.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txt_nmea_path
            // 
            this.txt_nmea_path.BackColor = Color.FromArgb(192, 255, 192);
            this.txt_nmea_path.BorderStyle = BorderStyle.FixedSingle;
            this.txt_nmea_path.FlatStyle = FlatStyle.Flat;
            this.txt_nmea_path.Location = new Point(88, 33);
            this.txt_nmea_path.Name = "txt_nmea_path";
            this.txt_nmea_path.Size = new Size(376, 22);
            this.txt_nmea_path.TabIndex = 1;
            // 
            // btn_browse
            // 
            this.btn_browse.BackColor = Color.Green;
            this.btn_browse.FlatStyle = FlatStyle.Flat;
            this.btn_browse.ForeColor = Color.White;
            this.btn_browse.Location = new Point(463, 32);
            this.btn_browse.Name = "btn_browse";
            this.btn_browse.Size = new Size(26, 24);
            this.btn_browse.TabIndex = 2;
            this.btn_browse.Text = "...";
            this.btn_browse.UseVisualStyleBackColor = false;
            this.btn_browse.Click += new EventHandler(this.btn_browse_Click);
            // 
            // radio_save
            // 
            this.radio_save.AutoSize = true;
            this.radio_save.Location = new Point(12, 12);
            this.radio_save.Name = "radio_save";
            this.radio_save.Size = new Size(88, 19);
            this.radio_save.TabIndex = 6;
            this.radio_save.TabStop = true;
            this.radio_save.Text = "Save NMEA";
            this.radio_save.UseVisualStyleBackColor = true;
            this.radio_save.CheckedChanged += new EventHandler(this.radio_save_CheckedChanged);
            // 
            // radio_play
            // 
            this.radio_play.AutoSize = true;
            this.radio_play.Location = new Point(106, 12);
            this.radio_play.Name = "radio_play";
            this.radio_play.Size = new Size(84, 19);
            this.radio_play.TabIndex = 7;
            this.radio_play.TabStop = true;
            this.radio_play.Text = "Play NMEA";
            this.radio_play.UseVisualStyleBackColor = true;
            this.radio_play.CheckedChanged += new EventHandler(this.radio_play_CheckedChanged);
            // 
            // btn_go_4x
            // 
            this.btn_go_4x.Enabled = false;
            this.btn_go_4x.FlatAppearance.BorderSize = 0;
            this.btn_go_4x.FlatStyle = FlatStyle.Flat;
            this.btn_go_4x.Image = Properties.Resources.Forward;
            this.btn_go_4x.Location = new Point(126, 58);
            this.btn_go_4x.Name = "btn_go_4x";
            this.btn_go_4x.Size = new Size(32, 32);
            this.btn_go_4x.TabIndex = 8;
            this.btn_go_4x.UseVisualStyleBackColor = true;
            this.btn_go_4x.Click += new EventHandler(this.btn_go_4x_Click);
            // 
            // btn_stop
            // 
            this.btn_stop.Enabled = false;
            this.btn_stop.FlatAppearance.BorderSize = 0;
            this.btn_stop.FlatStyle = FlatStyle.Flat;
            this.btn_stop.Image = (Image)resources.GetObject("btn_stop.Image");
            this.btn_stop.Location = new Point(202, 58);
            this.btn_stop.Name = "btn_stop";
            this.btn_stop.Size = new Size(32, 32);
            this.btn_stop.TabIndex = 5;
            this.btn_stop.UseVisualStyleBackColor = true;
            this.btn_stop.Click += new EventHandler(this.btn_stop_Click);
            // 
            // btn_pause
            // 
            this.btn_pause.Enabled = false;
            this.btn_pause.FlatAppearance.BorderSize = 0;
            this.btn_pause.FlatStyle = FlatStyle.Flat;
            this.btn_pause.Image = Properties.Resources.Pause;
            this.btn_pause.Location = new Point(164, 58);
            this.btn_pause.Name = "btn_pause";
            this.btn_pause.Size = new Size(32, 32);
            this.btn_pause.TabIndex = 4;
            this.btn_pause.UseVisualStyleBackColor = true;
            this.btn_pause.Click += new EventHandler(this.btn_pause_Click);
            // 
            // btn_go
            // 
            this.btn_go.Enabled = false;
            this.btn_go.FlatAppearance.BorderSize = 0;
            this.btn_go.FlatStyle = FlatStyle.Flat;
            this.btn_go.Image = (Image)resources.GetObject("btn_go.Image");
            this.btn_go.Location = new Point(88, 58);
            this.btn_go.Name = "btn_go";
            this.btn_go.Size = new Size(32, 32);
            this.btn_go.TabIndex = 3;
            this.btn_go.UseVisualStyleBackColor = true;
            this.btn_go.Click += new EventHandler(this.btn_go_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog1";
            // 
            // lbl_size
            // 
            this.lbl_size.Location = new Point(360, 62);
            this.lbl_size.Name = "lbl_size";
            this.lbl_size.Size = new Size(122, 24);
            this.lbl_size.TabIndex = 9;
            this.lbl_size.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Frm_NMEA_Control
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(494, 96);
            this.Controls.Add(this.lbl_size);
            this.Controls.Add(this.btn_go_4x);
            this.Controls.Add(this.radio_play);
            this.Controls.Add(this.radio_save);
            this.Controls.Add(this.btn_stop);
            this.Controls.Add(this.btn_pause);
            this.Controls.Add(this.btn_go);
            this.Controls.Add(this.btn_browse);
            this.Controls.Add(this.txt_nmea_path);
            this.Controls.Add(this.lbl_nmea_path);
            this.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_NMEA_Control";
            this.Text = "NMEA Control";
            this.FormClosing += new FormClosingEventHandler(this.Frm_NMEA_Control_FormClosing);
            this.Load += new EventHandler(this.Frm_NMEA_Control_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Carries the mode that init_player was using when it raised ModeChanged.
    /// </summary>
    public class NMEAControlEventArgs
    {
        private NMEA_CONTROL_MODE _mode;
        public NMEAControlEventArgs(NMEA_CONTROL_MODE mode)
        {
            _mode = mode;
        }

        public NMEA_CONTROL_MODE mode
        {
            get { return _mode; }
        }
    }
}
