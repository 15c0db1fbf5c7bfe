using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;

// The collections run one after the other, in the order of their names: once a Sentinel window
// is loaded, its poller keeps running in this process, so the window tests come last.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Tests.PorNombre", "Tests")]

namespace Tests
{
    public class PorNombre : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> colecciones)
        {
            return colecciones.OrderBy(c => c.DisplayName, StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// What the tests share: the SQL Server stand-in on the port of App.config, with new
    /// databases made from sql/, and a thread that runs the windows.
    /// </summary>
    public static class Entorno
    {
        static Control hiloVentanas;

        static Entorno()
        {
            string datos = Path.Combine(Path.GetTempPath(), "pruebas-" + Guid.NewGuid().ToString("N"));
            string sql = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql");
            string servidor = new SqlConnectionStringBuilder(ConfigurationSettings.AppSettings["DBTraductor"]).DataSource;
            SqlServerStub.Program.Start(int.Parse(servidor.Split(',')[1]), datos, sql);

            // The thread must not touch this class's fields while this constructor runs.
            Control control = null;
            ManualResetEvent listo = new ManualResetEvent(false);
            Thread hilo = new Thread(delegate()
            {
                control = new Control();
                control.CreateControl();
                listo.Set();
                Application.Run();
            });
            hilo.IsBackground = true;
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.Start();
            listo.WaitOne();
            hiloVentanas = control;
        }

        /// <summary>
        /// Makes sure the shared stand-in and windows' thread are running: the first call starts them.
        /// </summary>
        public static void Iniciar()
        {
        }

        /// <summary>
        /// Runs a statement through SqlClient on database DBTraductor or DBSentinel, with @p0,
        /// @p1, ... taken from valores; returns the rows as text, a NULL as null.
        /// </summary>
        public static List<string[]> Filas(string baseDatos, string sql, params string[] valores)
        {
            using (SqlConnection con = new SqlConnection(ConfigurationSettings.AppSettings[baseDatos]))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand(sql, con);
                for (int i = 0; i < valores.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, valores[i]);
                List<string[]> filas = new List<string[]>();
                using (SqlDataReader lector = cmd.ExecuteReader())
                {
                    while (lector.Read())
                    {
                        string[] fila = new string[lector.FieldCount];
                        for (int i = 0; i < fila.Length; i++)
                            fila[i] = lector.IsDBNull(i) ? null : lector.GetValue(i).ToString();
                        filas.Add(fila);
                    }
                }
                return filas;
            }
        }

        /// <summary>
        /// Runs accion on the windows' thread, as the program's message loop would; fails when
        /// that thread does not answer, as a frozen window would not.
        /// </summary>
        public static void EnVentanas(Action accion)
        {
            IAsyncResult llamada = hiloVentanas.BeginInvoke(accion);
            if (!llamada.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("The windows' thread does not answer.");
            hiloVentanas.EndInvoke(llamada);
        }

        /// <summary>
        /// Today's log of the given kind ("app" or "err"), named as the programs name it.
        /// </summary>
        public static string Log(string tipo)
        {
            DateTime hoy = DateTime.Now;
            string nombre = tipo + hoy.Year + "-" + hoy.Month + "-" + hoy.Day + ".xml";
            return File.Exists(nombre) ? File.ReadAllText(nombre) : "";
        }
    }

    /// <summary>
    /// ISO 8583 messages as the decoder reads them: a 12-character header, the type, the bitmaps,
    /// then the fields. A request carries fields 3, 4, 7, 11, 12, 13, 17, 22, 32, 35, 37, 41, 43,
    /// 48, 49, 60, 61, 63 and 125; its response drops 43 and 125 and adds 38 and 39.
    /// </summary>
    public static class Mensajes
    {
        public const string Eco = "ISO0060000500800822000000000000004000000000000001214180302000001301";

        const string Campo63 = "102& 0000500142! Q200002 01! Q100002 3 ! C000026 12345678901234567890123456! 0400020 12345678901234567890";
        const string FormatoSolicitud = "ISO026000050{0}B238840128A1801A0000000000000008000000000000012345"
            + "1214180302{1}18030212141214051111234567890137" + "4111111111111111=25121010000012345678{2}"
            + "TERM000000000001COMERCIO DE PRUEBA SA CIUDAD MEXICOCMXMX027RETAILER00000000001GRUPO001{3}"
            + "012FIIDPRO1TOK10130000000000000" + Campo63 + "012SVORIGDEST1N";
        const string FormatoRespuesta = "ISO026000050{0}323884012E81801A000000000000012345"
            + "1214180302{1}18030212141214051111234567890137" + "4111111111111111=25121010000012345678{2}"
            + "65432100TERM000000000001027RETAILER00000000001GRUPO001{3}"
            + "012FIIDPRO1TOK10130000000000000" + Campo63;

        /// <summary>
        /// A request of type tipo with field 11 p11 (6 digits), field 37 p37 (12) and currency moneda.
        /// </summary>
        public static string Solicitud(string p11, string p37, string moneda = "484", string tipo = "0200")
        {
            return string.Format(FormatoSolicitud, tipo, p11, p37, moneda);
        }

        public static string Respuesta(string p11, string p37, string moneda = "484", string tipo = "0210")
        {
            return string.Format(FormatoRespuesta, tipo, p11, p37, moneda);
        }
    }
}
