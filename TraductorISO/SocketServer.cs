using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace TraductorISO
{
    /// <summary>
    /// The translator's window. When it loads it listens on the TCP port that appSettings
    /// "Puerto" names, on a background thread, and hands each block read from a connection to a
    /// new LeerMensaje; a non-empty answer (the 0810 of an echo) goes back on that connection.
    /// </summary>
    public partial class SocketServer : Form
    {
        private TcpListener listener;

        public SocketServer()
        {
            InitializeComponent();
        }

        private void SocketServer_Load(object sender, EventArgs e)
        {
            listener = new TcpListener(IPAddress.Any, int.Parse(ConfigurationSettings.AppSettings["Puerto"]));
            listener.Start();
            Thread escucha = new Thread(Escuchar);
            escucha.IsBackground = true;
            escucha.Start();
        }

        private void SocketServer_FormClosed(object sender, FormClosedEventArgs e)
        {
            listener.Stop();
        }

        // Accepts connections until the listener is stopped, each one read on a thread of its own.
        private void Escuchar()
        {
            try
            {
                while (true)
                {
                    TcpClient cliente = listener.AcceptTcpClient();
                    Thread conexion = new Thread(Atender);
                    conexion.IsBackground = true;
                    conexion.Start(cliente);
                }
            }
            catch (SocketException)
            {
            }
        }

        // Reads the connection until the peer closes it. A block with one "ISO" marker is one
        // message for LeerDatos; one with several goes to RecibirMensaje, which splits it.
        private void Atender(object estado)
        {
            using (TcpClient cliente = (TcpClient)estado)
            {
                try
                {
                    NetworkStream stream = cliente.GetStream();
                    byte[] buffer = new byte[cliente.ReceiveBufferSize];
                    int leidos;
                    while ((leidos = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        string mensaje = Encoding.ASCII.GetString(buffer, 0, leidos);
                        LeerMensaje lector = new LeerMensaje();
                        string respuesta;
                        if (mensaje.IndexOf("ISO") == mensaje.LastIndexOf("ISO"))
                            respuesta = lector.LeerDatos(mensaje);
                        else
                            respuesta = lector.RecibirMensaje(mensaje);
                        if (respuesta != "")
                        {
                            byte[] datos = Encoding.ASCII.GetBytes(respuesta);
                            stream.Write(datos, 0, datos.Length);
                        }
                    }
                }
                catch (IOException)
                {
                    // the peer reset the connection
                }
            }
        }
    }
}
