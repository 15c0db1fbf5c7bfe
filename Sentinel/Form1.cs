using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Data.SqlClient;

namespace Sentinel
{
    public partial class Form1 : Form
    {
        private void Form1_Resize(object sender, System.EventArgs e)
        {
            // Minimizing hides the form, so it leaves the taskbar and is reached again only
            // through the tray menu.
            if (FormWindowState.Minimized == this.WindowState)
            {
                this.Hide();
            }
        }

        private NotifyIcon notifyIcon1;

        private PictureBox pictureBox2;
        private Label label3;
        private Button button1;
        private PictureBox pictureBox1;

        private ContextMenu m_menu;
        public Form1()
        {
            InitializeComponent();

            // Initialize Context Menu
            m_menu = new ContextMenu();
            // The menu indexes fix the order: the about item first, the close item second.
            m_menu.MenuItems.Add(0, new MenuItem("Acerca de Sentinel", new EventHandler(Show_Click)));
            m_menu.MenuItems.Add(1, new MenuItem("Cerrar Sentinel", new EventHandler(Exit_Click)));

            // Set Initial Values for Notify Icon
            notifyIcon1.ContextMenu = m_menu;
        }

        // Exit Menu Item Click - Close Window
        protected void Exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        // Context Menu Item Click - Show Form
        protected void Show_Click(object sender, EventArgs e)
        {
            // Show alone would leave the form minimized, since the designer starts it that way;
            // restoring the state makes it visible.
            this.Show();
            WindowState = FormWindowState.Normal;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Hide();  
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The loop has no exit condition; each pass calls GuardaSentinel again after a 1 ms
            // sleep. It runs on a background thread, so the window stays responsive and closing
            // it ends the program.
            Thread poller = new Thread(delegate()
            {
                Traductor traductor = new Traductor();
                while (true)
                {
                    traductor.GuardaSentinel();
                    Thread.Sleep(1);
                }
            });
            poller.IsBackground = true;
            poller.Start();
        }        
    }
}
