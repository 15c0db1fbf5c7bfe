/*
 * Checks Sentinel's step that joins a stored request and response into one sss_trans row, and
 * Sentinel's tray window. GuardaSentinelTests stores messages through TraductorISO's LeerMensaje,
 * runs Sentinel.Traductor.GuardaSentinel once per pending row and reads both databases through
 * Entorno. Form1Tests drives the window's private tray menu by reflection and polls its state on
 * the window thread.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Sentinel;
using TraductorISO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Sentinel's poller step: a pair stored by TraductorISO's LeerMensaje, joined into sss_trans.
    /// Each test starts from empty tables, since GuardaSentinel takes the oldest pending row.
    /// </summary>
    [Collection("3 Sentinel")]
    public class GuardaSentinelTests
    {
        public GuardaSentinelTests()
        {
            Entorno.Iniciar();
            Entorno.Filas("DBTraductor", "delete from tbl_tra_iso");
            Entorno.Filas("DBSentinel", "delete from sss_trans");
        }

        /// <summary>
        /// Stores a request and its response under one field 11, joins them, and returns the single
        /// sss_trans row's fourteen columns in the select's order. Before returning it checks two
        /// things: both source rows now have sentinel 1, and the joined row's FECHA_INS is the 0210
        /// response's, not the request's.
        /// </summary>
        static string[] Unir(string p11, string p37, string moneda)
        {
            LeerMensaje lector = new LeerMensaje();
            lector.LeerDatos(Mensajes.Solicitud(p11, p37, moneda));
            lector.LeerDatos(Mensajes.Respuesta(p11, p37, moneda));

            // A culture that writes the day first, as a machine in Mexico does.
            CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-MX");
            try
            {
                new Sentinel.Traductor().GuardaSentinel();
            }
            finally
            {
                // Restoring in finally keeps the es-MX culture from leaking into later tests on
                // this thread, even when GuardaSentinel throws.
                Thread.CurrentThread.CurrentCulture = cultura;
            }

            Assert.Equal(new[] { "1", "1" }, Entorno.Filas("DBTraductor", "select sentinel from tbl_tra_iso where P_11=@p0", p11).Select(f => f[0]));
            Assert.Equal(Entorno.Filas("DBTraductor", "select FECHA_INS from tbl_tra_iso where P_11=@p0 and sentinel=1 and H_0007='0210'", p11).Single(),
                Entorno.Filas("DBSentinel", "select FECHA_INS from sss_trans").Single());
            return Entorno.Filas("DBSentinel", "select P_4_484, P_4_OTRA, P_49, SUB_43_TRM_OW, SUB_125_DRAFT, P_38, P_39, H_0007,"
                + " SUB_63_Q2, SUB_63_Q1, SUB_63_C0, SUB_63_04, P_37, P_11 from sss_trans").Single();
        }

        [Fact]
        public void APairInCurrency484BecomesOneRowWithTheAmountInTheFirstAmountColumn()
        {
            // Column by column this is the amount in P_4_484 with P_4_OTRA null, then field 49 and
            // the 43 and 125 pieces. After those come the response's 38, 39 and type 0210, the
            // four field 63 pieces, then fields 37 and 11.
            Assert.Equal(new[] { "000000012345", null, "484", "COMERCIO DE PRUEBA SA", "1", "654321", "00", "0210",
                "01", "3", "2", "9", "000000300001", "300001" }, Unir("300001", "000000300001", "484"));
        }

        [Fact]
        public void AnotherCurrencyPutsTheAmountInTheSecondAmountColumn()
        {
            string[] fila = Unir("300002", "000000300002", "840");

            // With field 49 "840" the amount moves to P_4_OTRA and P_4_484 is null.
            Assert.Equal(new[] { null, "000000012345", "840" }, fila.Take(3));
        }

        [Fact]
        public void APendingRowWithoutP37IsDeletedAndARequestWithTheSameP11Stays()
        {
            // The request goes in through LeerMensaje with sentinel 1. The hand-written row shares
            // its field 11 but has an empty P_37 and sentinel 0, so it is the pending one.
            new LeerMensaje().LeerDatos(Mensajes.Solicitud("300003", "000000300003"));
            Entorno.Filas("DBTraductor", "insert into tbl_tra_iso (P_11, P_37, FECHA_INS, sentinel) values (@p0, '', CURRENT_TIMESTAMP, 0)", "300003");

            new Sentinel.Traductor().GuardaSentinel();

            // Only the row with field 37 remains, so the empty-P_37 row was deleted, and with no
            // response nothing reached sss_trans.
            Assert.Equal(new[] { "000000300003" }, Entorno.Filas("DBTraductor", "select P_37 from tbl_tra_iso where P_11=@p0", "300003").Select(f => f[0]));
            Assert.Empty(Entorno.Filas("DBSentinel", "select P_11 from sss_trans"));
        }

        [Fact]
        public void AShortOrNullS95IsStoredAsItIs()
        {
            LeerMensaje lector = new LeerMensaje();
            foreach (string p11 in new[] { "300004", "300005" })
            {
                lector.LeerDatos(Mensajes.Solicitud(p11, "000000" + p11));
                lector.LeerDatos(Mensajes.Respuesta(p11, "000000" + p11));
            }
            // S_95 is overwritten on both rows of each pair after storage, so the short and null
            // cases hold whatever LeerMensaje decoded.
            Entorno.Filas("DBTraductor", "update tbl_tra_iso set S_95=@p0 where P_11=@p1", "12345", "300004");
            Entorno.Filas("DBTraductor", "update tbl_tra_iso set S_95=NULL where P_11=@p0", "300005");

            // Two pairs need two calls, because each call handles one pending row.
            new Sentinel.Traductor().GuardaSentinel();
            new Sentinel.Traductor().GuardaSentinel();

            // A null column and an empty one both print as nothing after the space, so the second
            // entry does not tell them apart.
            Assert.Equal(new[] { "300004 12345", "300005 " }, Entorno.Filas("DBSentinel", "select P_11, S_95 from sss_trans order by P_11").Select(f => f[0] + " " + f[1]));
        }
    }

    /// <summary>
    /// Sentinel's window, created and shown as Program.Main does; loading it starts its poller.
    /// Mono raises Resize as it handles the window's messages, so states are awaited.
    /// </summary>
    [Collection("4 Sentinel window")]
    public class Form1Tests
    {
        Form1 form;

        public Form1Tests()
        {
            Entorno.Iniciar();
            Entorno.EnVentanas(delegate
            {
                form = new Form1();
                form.Show();
            });
        }

        /// <summary>
        /// Reads Form1's private m_menu field by reflection, so it fails if that field is renamed
        /// or is not a ContextMenu.
        /// </summary>
        MenuItem Menu(int indice)
        {
            ContextMenu menu = (ContextMenu)typeof(Form1).GetField("m_menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            return menu.MenuItems[indice];
        }

        /// <summary>
        /// Polls up to 100 times, 100 ms apart (about ten seconds), running the condition on the
        /// window thread each time. It returns false if the condition never held.
        /// </summary>
        bool Esperar(Func<Form1, bool> condicion)
        {
            bool cumplida = false;
            for (int i = 0; i < 100 && !cumplida; i++)
            {
                Thread.Sleep(100);
                Entorno.EnVentanas(delegate { cumplida = condicion(form); });
            }
            return cumplida;
        }

        bool Mostrada(Form1 f)
        {
            return f.Visible && f.WindowState == FormWindowState.Normal;
        }

        [Fact]
        public void TheTrayMenuShowsTheWindowAndClosesIt()
        {
            Assert.Equal("Acerca de Sentinel", Menu(0).Text);
            Assert.Equal("Cerrar Sentinel", Menu(1).Text);

            Entorno.EnVentanas(delegate { Menu(0).PerformClick(); });
            Assert.True(Esperar(Mostrada));

            Entorno.EnVentanas(delegate { Menu(1).PerformClick(); });
            // Cerrar Sentinel disposes the form, whereas button1 only hides it.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ItStartsMinimizedSoHiddenAndTheCerrarButtonHidesIt()
        {
            // The form is shown in the constructor and hides itself only later, so the hidden
            // state is waited for.
            Assert.True(Esperar(f => !f.Visible));

            Entorno.EnVentanas(delegate { Menu(0).PerformClick(); });
            Assert.True(Esperar(Mostrada));
            Entorno.EnVentanas(delegate { ((Button)form.Controls["button1"]).PerformClick(); });
            Assert.False(form.Visible);
            Entorno.EnVentanas(delegate { form.Close(); });
        }
    }
}
