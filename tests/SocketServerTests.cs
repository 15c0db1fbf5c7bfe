/*
 * Drives TraductorISO2's SocketServer window over TCP. A static constructor shows one window for
 * the whole class. Each test connects to the port named Puerto in App.config and sends ASCII text.
 * It then checks either the answer on the same connection or the row stored in tbl_tra_iso.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TraductorISO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TraductorISO2's window, listening on the port of App.config as Program.Main starts it.
    /// </summary>
    [Collection("2 SocketServer")]
    public class SocketServerTests
    {
        static SocketServerTests()
        {
            Entorno.EnVentanas(delegate { new SocketServer().Show(); });
        }

        static TcpClient Conectar()
        {
            return new TcpClient("localhost", int.Parse(ConfigurationSettings.AppSettings["Puerto"]));
        }

        [Fact]
        public void AnEchoIsAnsweredOnTheSameConnectionWithItsEcho()
        {
            using (TcpClient cliente = Conectar())
            {
                NetworkStream stream = cliente.GetStream();
                byte[] eco = Encoding.ASCII.GetBytes(Mensajes.Eco);
                stream.Write(eco, 0, eco.Length);
                byte[] respuesta = new byte[200];
                stream.ReadTimeout = 10000;
                // A single Read of up to 200 bytes, waiting at most 10 seconds, is taken as the
                // whole answer.
                int leidos = stream.Read(respuesta, 0, respuesta.Length);

                // Type 0810; bitmap 8220000000000000 with bit 39 set; "00" before the last three characters.
                Assert.Equal("ISO006000050" + "0810" + "8220000002000000" + "04000000000000001214180302000001" + "00" + "301",
                    Encoding.ASCII.GetString(respuesta, 0, leidos));
            }
        }

        [Fact]
        public void ARequestSentOnTheSocketIsStored()
        {
            using (TcpClient cliente = Conectar())
            {
                byte[] solicitud = Encoding.ASCII.GetBytes(Mensajes.Solicitud("200001", "000000200001"));
                // The connection closes before checking and storage happens afterwards, so the row
                // is polled for about ten seconds.
                cliente.GetStream().Write(solicitud, 0, solicitud.Length);
            }

            string[] fila = null;
            for (int i = 0; i < 100 && fila == null; i++)
            {
                Thread.Sleep(100);
                fila = Entorno.Filas("DBTraductor", "select H_0007, P_37, sentinel from tbl_tra_iso where P_11=@p0", "200001").SingleOrDefault();
            }
            Assert.Equal(new[] { "0200", "000000200001", "1" }, fila);
        }
    }
}
