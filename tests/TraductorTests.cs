/*
 * Checks TraductorISO's LeerMensaje directly: LeerDatos on one message and RecibirMensaje on a
 * block of several, each returning "" unless an echo needs an answer. Each test uses its own field
 * 11 so rows from other tests do not interfere. Tests then check the stored tbl_tra_iso row, the
 * app log or the err log, searching only the err log text written after the test began.
 */
using System;
using System.IO;
using System.Linq;
using TraductorISO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TraductorISO's LeerMensaje, as SocketServer calls it: decoding and storing in tbl_tra_iso.
    /// </summary>
    [Collection("1 Traductor")]
    public class TraductorTests
    {
        public TraductorTests()
        {
            Entorno.Iniciar();
        }

        [Fact]
        public void ARequestIsStoredWithItsDecodedFieldsAndFlagOne()
        {
            // A stored request gives back "" rather than a reply.
            Assert.Equal("", new LeerMensaje().LeerDatos(Mensajes.Solicitud("100001", "000000100001")));

            string[] fila = Entorno.Filas("DBTraductor", "select H_0007, P_11, P_37, P_35, SUB_35_PAN, SUB_43_TRM_OW, SUB_48_R_ID, SUB_48_R_GR,"
                + " SUB_63_Q2, sentinel from tbl_tra_iso where P_11=@p0", "100001").Single();
            Assert.Equal(new[] { "0200", "100001", "000000100001", "374111111111111111=XXXX1010000012345XXX",
                "4111111111111111", "COMERCIO DE PRUEBA SA", "RETAILER00000000001", "GRUPO001", "! Q200002 01", "1" }, fila);
        }

        [Theory]
        [InlineData("100005", "B238840128A1801A0000000000000008", "F238840128A1801A0000000000000008" + "4111111111111111")]
        [InlineData("100006", "027RETAILER00000000001GRUPO001", "   ")]
        public void FieldsAfterField2OrABlankField48AreStillDecoded(string p11, string campos, string otros)
        {
            // The first case turns bitmap digit B (1011) into F (1111), adding bit 2, and puts 16
            // digits after the secondary bitmap, whose final 8 sets bit 125. The second case
            // replaces field 48's "027" length and its 27 characters with three spaces. Either way
            // fields 49 and 125 must still decode.
            new LeerMensaje().LeerDatos(Mensajes.Solicitud(p11, "000000" + p11).Replace(campos, otros));

            Assert.Equal(new[] { "484", "012SVORIGDEST1N" }, Entorno.Filas("DBTraductor", "select P_49, S_125 from tbl_tra_iso where P_11=@p0", p11).Single());
        }

        [Fact]
        public void AResponseIsStoredWithFlagZero()
        {
            new LeerMensaje().LeerDatos(Mensajes.Respuesta("100002", "000000100002"));

            string[] fila = Entorno.Filas("DBTraductor", "select H_0007, P_37, P_38, P_39, sentinel from tbl_tra_iso where P_11=@p0", "100002").Single();
            // The 0210 response is stored with sentinel 0, the state GuardaSentinel later picks up
            // and joins.
            Assert.Equal(new[] { "0210", "000000100002", "654321", "00", "0" }, fila);
        }

        [Fact]
        public void ABlockIsSplitIntoItsMessagesAndPiecesOf100CharactersOrFewerAreDropped()
        {
            string bloque = Mensajes.Eco + "\r\n" + Mensajes.Solicitud("100003", "000000100003", "840", "0420")
                + "\r\n" + Mensajes.Respuesta("100003", "000000100003", "840", "0430");

            // The block splits on "\r\n". The unpadded echo is 100 characters or fewer and is
            // dropped, so no echo answer comes back and the result is "".
            Assert.Equal("", new LeerMensaje().RecibirMensaje(bloque));

            // Types 0420 and 0430 are stored like 0200 and 0210: the request with flag 1, the
            // response with flag 0.
            Assert.Equal(new[] { "0420 1", "0430 0" }, Entorno.Filas("DBTraductor", "select H_0007, sentinel from tbl_tra_iso where P_11=@p0"
                + " order by H_0007", "100003").Select(f => f[0] + " " + f[1]));
        }

        [Fact]
        public void AnUnknownTypeIsLoggedAsMalformedAndNotStoredAndOldLogsArePruned()
        {
            DateTime ayer = DateTime.Now.AddDays(-1);
            string viejo = "app" + ayer.Year + "-" + ayer.Month + "-1.xml";
            File.WriteAllText(viejo, "");
            string mensaje = Mensajes.Solicitud("100004", "000000100004", "484", "0300");

            // Type 0300 is not among the stored types, so the whole message is written to the app
            // log as malformed and no row is stored.
            Assert.Equal("", new LeerMensaje().LeerDatos(mensaje));

            Assert.Contains("Mensaje mal formado:" + mensaje, Entorno.Log("app"));
            Assert.Empty(Entorno.Filas("DBTraductor", "select P_11 from tbl_tra_iso where P_11=@p0", "100004"));
            // LimpiarLog keeps yesterday and today: day 1 of yesterday's month goes unless it is yesterday.
            Assert.Equal(ayer.Day == 1, File.Exists(viejo));
        }

        [Fact]
        public void ABlockGoesOnPastAPartThatFailsAndAnswersItsEcho()
        {
            // A sign-off with no "1" to cut back to, then an echo; both padded past 100 characters.
            string bloque = "ISO0060000500800822000000000000004000000000000000203080502000002002" + new string(' ', 40)
                + Mensajes.Solicitud("100007", "000000100007") + Mensajes.Eco + new string(' ', 40) + Mensajes.Solicitud("100008", "000000100008");
            // Only err log text written after this point is searched, since earlier entries may
            // already name the same method.
            int antes = Entorno.Log("err").Length;

            // The echo is the third part, and its answer is returned even though the first part
            // failed.
            Assert.Equal("ISO006000050" + "0810" + "8220000002000000" + "04000000000000001214180302000001" + "00" + "301",
                new LeerMensaje().RecibirMensaje(bloque));

            Assert.Equal(new[] { "100007", "100008" }, Entorno.Filas("DBTraductor", "select P_11 from tbl_tra_iso where P_11 in (@p0, @p1)"
                + " order by P_11", "100007", "100008").Select(f => f[0]));
            Assert.Contains("LeerMensaje.ValidarMensaje", Entorno.Log("err").Substring(antes));
        }

        [Fact]
        public void TextWithoutAMessageGoesToTheErrorLog()
        {
            int antes = Entorno.Log("err").Length;

            // Text with no message makes LeerDatos hit an ArgumentOutOfRangeException. That
            // exception is logged and "" is returned instead of it escaping.
            Assert.Equal("", new LeerMensaje().LeerDatos("sin mensaje"));

            string nuevo = Entorno.Log("err").Substring(antes);
            Assert.Contains("ArgumentOutOfRangeException", nuevo);
            Assert.Contains("LeerMensaje.LeerDatos", nuevo);
        }

        [Fact]
        public void ACutRequestGoesToTheErrorLogAndIsNotStored()
        {
            int antes = Entorno.Log("err").Length;

            // Cutting the request to 200 characters makes ISO8583.ValidaISO fail, so the error is
            // logged and nothing is stored.
            Assert.Equal("", new LeerMensaje().LeerDatos(Mensajes.Solicitud("100009", "000000100009").Substring(0, 200)));

            Assert.Contains("ISO8583.ValidaISO", Entorno.Log("err").Substring(antes));
            Assert.Empty(Entorno.Filas("DBTraductor", "select P_11 from tbl_tra_iso where P_11=@p0", "100009"));
        }
    }
}
