/*
 * Turns text-encoded ISO 8583 messages into an entMensaje, builds 0810 echo responses, and
 * provides helpers for bitmaps, length prefixes, padding, amounts and a daily log. ValidaISO reads
 * a 12-character header and a 4-character message type. It expands the 16-hex-digit primary bitmap
 * with hex2binary and walks its 64 bits, cutting each present field off the front of the string.
 * Field 1, when present, supplies a secondary bitmap that hex2binaryPorByte expands for fields 65
 * to 128. Variable-length fields are measured by LVAR, whose result includes the prefix width, and
 * each decoded field is also written to the console. ValidaMensaje reads the type at the same
 * offset 12, and ValidaEcho re-encodes a changed bitmap through Bin2Hex.
 */
using System;
using System.IO;

namespace TraductorISO
{
    /// <summary>
    /// Has no fields, so each method works only from its arguments, the clock, the console and the
    /// log file, and one instance can be reused across messages.
    /// </summary>
    public class ISO8583
    {

        /// <summary>
        /// Decodes one message by consuming text from the front. The order of the cases matters:
        /// each field is cut at a fixed or length-prefixed width. A set bit with no case here
        /// consumes nothing, so every later field is read from the wrong offset. An exception (a
        /// field shorter than its width, a length prefix that is not a number) goes to the caller.
        /// </summary>
        public entMensaje ValidaISO(string text)
        {
            // M_fijo receives the fields that are consumed and printed but not stored in the
            // result (25, 28, 42, 44, 52, 70, 102, 120, 124), and it serves as scratch space in
            // field 63.
            string M_fijo;
            // P1_Bitmap holds the primary bitmap as 64 '0'/'1' characters. P2_Bitmap stays empty
            // unless field 1 fills it with the secondary bitmap's 16 hex digits, and P3_Bitmap is
            // that bitmap in binary.
            string P1_Bitmap = "";
            string P2_Bitmap = "";
            string P3_Bitmap = "";
            string temp = text;
            // long_campo is reused for two things: the character count from LVAR, which includes
            // the prefix, and, in fields 35 and 63, an index returned by IndexOf.
            int long_campo = 0;
            int posicion = 0;
            entMensaje lvObjMensaje = new entMensaje();
            try
            {
                // Header
                lvObjMensaje.HeaderPart1 = temp.Substring(0, 3);
                // The header widths 3+2+2+3+1+1 add up to 12, so MessageType starts at offset 12,
                // the same offset ValidaMensaje reads. With the 16-character bitmap, a text
                // shorter than 32 characters throws before any field is read.
                temp = temp.Substring(3);
                Console.Out.WriteLine("H_0001: " + lvObjMensaje.HeaderPart1);
                lvObjMensaje.HeaderPart2 = temp.Substring(0, 2);
                temp = temp.Substring(2);
                Console.Out.WriteLine("H_0002: " + lvObjMensaje.HeaderPart2);
                lvObjMensaje.HeaderPart3 = temp.Substring(0, 2);
                temp = temp.Substring(2);
                Console.Out.WriteLine("H_0003: " + lvObjMensaje.HeaderPart3);
                lvObjMensaje.HeaderPart4 = temp.Substring(0, 3);
                temp = temp.Substring(3);
                Console.Out.WriteLine("H_0004: " + lvObjMensaje.HeaderPart4);
                lvObjMensaje.HeaderPart5 = temp.Substring(0, 1);
                temp = temp.Substring(1);
                Console.Out.WriteLine("H_0005: " + lvObjMensaje.HeaderPart5);
                lvObjMensaje.HeaderPart6 = temp.Substring(0, 1);
                temp = temp.Substring(1);
                Console.Out.WriteLine("H_0006: " + lvObjMensaje.HeaderPart6);
                lvObjMensaje.MessageType = temp.Substring(0, 4);
                temp = temp.Substring(4);
                Console.Out.WriteLine("H_0007: " + lvObjMensaje.MessageType);

                // P - Bitmap primario
                lvObjMensaje.PrimaryBitmap = temp.Substring(0, 16);
                temp = temp.Substring(16);
                Console.Out.WriteLine("H_0008: " + lvObjMensaje.PrimaryBitmap);
                // hex2binary pads to four bits per hex digit, so 16 digits give exactly 64
                // characters, with bit 1 leftmost. For example, a bitmap starting "B2" begins 1011
                // 0010, which means fields 1, 3, 4 and 7 are present.
                P1_Bitmap = hex2binary(lvObjMensaje.PrimaryBitmap);
                Console.Out.WriteLine("Primary Bitmap: " + P1_Bitmap);

                // Each pass tests the first character and then drops it at the end of the body, so
                // on pass p the first character is bit p. Because fields are cut off the front of
                // temp one after another, the loop must run upward from 1 in the same order the
                // fields appear in the text.
                for (int p = 1; p <= 64; p++)
                {
                    if (P1_Bitmap.Substring(0, 1).Equals("1"))
                    {
                        // Widths are counted in characters. Fixed fields take a set count, while
                        // variable fields get theirs from LVAR with a 2- or 3-digit prefix that
                        // stays at the front of the stored value.
                        switch (p)
                        {
                            case 1:
                                lvObjMensaje.DataElement1 = temp.Substring(0, 16);
                                temp = temp.Substring(16);
                                Console.Out.WriteLine("P_1: " + lvObjMensaje.DataElement1);
                                // Field 1 holds the secondary bitmap as 16 hex digits. It is only
                                // saved here and expanded after this loop, once fields 2 to 64
                                // have been consumed, because those fields follow it in the text.
                                P2_Bitmap = lvObjMensaje.DataElement1;
                                break;
                            case 2:
                                // Field 2 is read as a fixed 16 characters, with no length prefix.
                                lvObjMensaje.DataElement2 = temp.Substring(0, 16);
                                temp = temp.Substring(16);
                                Console.Out.WriteLine("P_2: " + lvObjMensaje.DataElement2);
                                break;
                            case 3:
                                lvObjMensaje.DataElement3 = temp.Substring(0, 6);
                                temp = temp.Substring(6);
                                Console.Out.WriteLine("P_3: " + lvObjMensaje.DataElement3);
                                // The 6 characters of field 3 split into three 2-character parts
                                // at positions 0-1, 2-3 and 4-5.
                                lvObjMensaje.SUB_3_TR_TYP = lvObjMensaje.DataElement3.Substring(0, 2);
                                Console.Out.WriteLine("SUB_3_TR_TYP: " + lvObjMensaje.SUB_3_TR_TYP);
                                lvObjMensaje.SUB_3_TR_FRN_ACC = lvObjMensaje.DataElement3.Substring(2, 2);
                                Console.Out.WriteLine("SUB_3_TR_FRN_ACC: " + lvObjMensaje.SUB_3_TR_FRN_ACC);
                                lvObjMensaje.SUB_3_TR_TO_ACC = lvObjMensaje.DataElement3.Substring(4, 2);
                                Console.Out.WriteLine("SUB_3_TR_TO_ACC: " + lvObjMensaje.SUB_3_TR_TO_ACC);
                                break;
                            case 4:
                                lvObjMensaje.DataElement4 = temp.Substring(0, 12);
                                temp = temp.Substring(12);
                                Console.Out.WriteLine("P_4: " + lvObjMensaje.DataElement4);
                                break;
                            case 5:
                                lvObjMensaje.DataElement5 = temp.Substring(0, 12);
                                temp = temp.Substring(12);
                                Console.Out.WriteLine("P_5: " + lvObjMensaje.DataElement5);
                                break;
                            case 7:
                                lvObjMensaje.DataElement7 = temp.Substring(0, 10);
                                temp = temp.Substring(10);
                                Console.Out.WriteLine("P_7: " + lvObjMensaje.DataElement7);
                                break;
                            case 9:
                                lvObjMensaje.DataElement9 = temp.Substring(0, 8);
                                temp = temp.Substring(8);
                                Console.Out.WriteLine("P_9: " + lvObjMensaje.DataElement9);
                                break;
                            case 11:
                                lvObjMensaje.DataElement11 = temp.Substring(0, 6);
                                temp = temp.Substring(6);
                                Console.Out.WriteLine("P_11: " + lvObjMensaje.DataElement11);
                                break;
                            case 12:
                                lvObjMensaje.DataElement12 = temp.Substring(0, 6);
                                temp = temp.Substring(6);
                                Console.Out.WriteLine("P_12: " + lvObjMensaje.DataElement12);
                                break;
                            case 13:
                                lvObjMensaje.DataElement13 = temp.Substring(0, 4);
                                temp = temp.Substring(4);
                                Console.Out.WriteLine("P_13: " + lvObjMensaje.DataElement13);
                                break;
                            case 17:
                                lvObjMensaje.DataElement17 = temp.Substring(0, 4);
                                temp = temp.Substring(4);
                                Console.Out.WriteLine("P_17: " + lvObjMensaje.DataElement17);
                                break;
                            case 18:
                                lvObjMensaje.DataElement18 = temp.Substring(0, 4);
                                temp = temp.Substring(4);
                                Console.Out.WriteLine("P_18: " + lvObjMensaje.DataElement18);
                                break;
                            case 19:
                                lvObjMensaje.DataElement19 = temp.Substring(0, 3);
                                temp = temp.Substring(3);
                                Console.Out.WriteLine("P_19: " + lvObjMensaje.DataElement19);
                                break;
                            case 22:
                                lvObjMensaje.DataElement22 = temp.Substring(0, 3);
                                temp = temp.Substring(3);
                                Console.Out.WriteLine("P_22: " + lvObjMensaje.DataElement22);
                                break;
                            case 25:
                                M_fijo = temp.Substring(0, 2);
                                temp = temp.Substring(2);
                                Console.Out.WriteLine("P_25: " + M_fijo);
                                break;
                            case 28:
                                M_fijo = temp.Substring(0, 9);
                                temp = temp.Substring(9);
                                Console.Out.WriteLine("P_28: " + M_fijo);
                                break;
                            case 32:
                                // LVAR returns the declared length plus 2, so the stored value
                                // keeps its prefix. For example, "1112345678901..." gives 13, and
                                // DataElement32 becomes "1112345678901".
                                long_campo = LVAR(temp, 2);
                                lvObjMensaje.DataElement32 = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("P_32: " + lvObjMensaje.DataElement32);
                                break;
                            case 35:
                                long_campo = LVAR(temp, 2);
                                lvObjMensaje.DataElement35 = temp.Substring(0, long_campo);
                                // The masking works on the whole value, prefix included: its last
                                // three characters become XXX, the four characters after the first
                                // "=" are removed, and Replace turns each "=" into "=XXXX". For
                                // example, "241234567890123456=2512101" first becomes
                                // "241234567890123456=2512XXX" and then
                                // "241234567890123456=XXXXXXX".
                                lvObjMensaje.DataElement35 = lvObjMensaje.DataElement35.Remove(lvObjMensaje.DataElement35.Length - 3, 3);
                                lvObjMensaje.DataElement35 = lvObjMensaje.DataElement35 + "XXX";
                                posicion = lvObjMensaje.DataElement35.IndexOf("=");
                                lvObjMensaje.DataElement35 = lvObjMensaje.DataElement35.Remove(posicion + 1, 4);
                                lvObjMensaje.DataElement35 = lvObjMensaje.DataElement35.Replace("=", "=XXXX");

                                // temp advances by the long_campo computed from the prefix, not by
                                // the length of the masked string, so the masking cannot shift
                                // where later fields are read.
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("P_35: " + lvObjMensaje.DataElement35);
                                // The sub-values skip the 2-digit prefix: BIN is characters 2-9
                                // and PAN is characters 2-17. In the example above they are
                                // "12345678" and "1234567890123456", and the PAN is taken as
                                // exactly 16 characters.
                                lvObjMensaje.SUB_35_BIN = lvObjMensaje.DataElement35.Substring(2, 8);
                                Console.Out.WriteLine("SUB_35_BIN: " + lvObjMensaje.SUB_35_BIN);
                                lvObjMensaje.SUB_35_PAN = lvObjMensaje.DataElement35.Substring(2, 16);
                                Console.Out.WriteLine("SUB_35_PAN: " + lvObjMensaje.SUB_35_PAN);
                                long_campo = lvObjMensaje.DataElement35.IndexOf("=");
                                lvObjMensaje.SUB_35_ED = lvObjMensaje.DataElement35.Substring(long_campo + 1, 4);
                                Console.Out.WriteLine("SUB_35_ED: " + lvObjMensaje.SUB_35_ED);
                                break;
                            case 37:
                                lvObjMensaje.DataElement37 = temp.Substring(0, 12);
                                temp = temp.Substring(12);
                                Console.Out.WriteLine("P_37: " + lvObjMensaje.DataElement37);
                                break;
                            case 38:
                                lvObjMensaje.DataElement38 = temp.Substring(0, 6);
                                temp = temp.Substring(6);
                                Console.Out.WriteLine("P_38: " + lvObjMensaje.DataElement38);
                                break;
                            case 39:
                                lvObjMensaje.DataElement39 = temp.Substring(0, 2);
                                temp = temp.Substring(2);
                                Console.Out.WriteLine("P_39: " + lvObjMensaje.DataElement39);
                                break;
                            case 41:
                                lvObjMensaje.DataElement41 = temp.Substring(0, 16);
                                temp = temp.Substring(16);
                                Console.Out.WriteLine("P_41: " + lvObjMensaje.DataElement41);
                                break;
                            case 42:
                                M_fijo = temp.Substring(0, 15);
                                temp = temp.Substring(15);
                                Console.Out.WriteLine("P_42: " + M_fijo);
                                break;
                            case 43:
                                lvObjMensaje.DataElement43 = temp.Substring(0, 40);
                                // Apostrophes become spaces before the split, so neither the
                                // stored field nor its four parts contain a ' character.
                                lvObjMensaje.DataElement43 = lvObjMensaje.DataElement43.Replace("'", " ");
                                temp = temp.Substring(40);
                                Console.Out.WriteLine("P_43: " + lvObjMensaje.DataElement43);
                                // The 40 characters split into 0-20 (21 characters), 22-34 (13),
                                // 35-37 (3) and 38-39 (2). The character at position 21 belongs to
                                // no part.
                                lvObjMensaje.SUB_43_TRM_OW = lvObjMensaje.DataElement43.Substring(0, 21);
                                Console.Out.WriteLine("SUB_43_TRM_OW: " + lvObjMensaje.SUB_43_TRM_OW);
                                lvObjMensaje.SUB_43_TRM_TC = lvObjMensaje.DataElement43.Substring(22, 13);
                                Console.Out.WriteLine("SUB_43_TRM_TC: " + lvObjMensaje.SUB_43_TRM_TC);
                                lvObjMensaje.SUB_43_TRM_TS = lvObjMensaje.DataElement43.Substring(35, 3);
                                Console.Out.WriteLine("SUB_43_TRM_TS: " + lvObjMensaje.SUB_43_TRM_TS);
                                lvObjMensaje.SUB_43_TRM_TCO = lvObjMensaje.DataElement43.Substring(38, 2);
                                Console.Out.WriteLine("SUB_43_TRM_TCO: " + lvObjMensaje.SUB_43_TRM_TCO);
                                break;
                            case 44:
                                long_campo = LVAR(temp, 2);
                                M_fijo = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("P_44: " + M_fijo);
                                break;
                            case 45:
                                long_campo = LVAR(temp, 2);
                                lvObjMensaje.DataElement45 = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                // Field 45 is stored in full but printed as asterisks of the same
                                // length, so its content does not reach the console.
                                Console.Out.WriteLine("P_45: " + new string('*', lvObjMensaje.DataElement45.Length));
                                break;
                            case 48:
                                long_campo = LVAR(temp, 3);
                                lvObjMensaje.DataElement48 = temp.Substring(0, long_campo);
                                // A prefix of three spaces makes LVAR return 0, which leaves
                                // DataElement48 empty. The else branch then skips those three
                                // blanks, so the next field starts at the right offset.
                                if (long_campo != 0)
                                {
                                    temp = temp.Substring(long_campo);
                                }
                                else
                                {
                                    temp = temp.Substring(3);
                                }
                                Console.Out.WriteLine("P_48: " + lvObjMensaje.DataElement48);
                                // The subfields use offsets that include the 3-digit prefix: the
                                // retailer id (19) then its group (8). A value present needs at
                                // least 30 characters, or Substring throws; a blank one has none.
                                if (long_campo != 0)
                                {
                                    lvObjMensaje.SUB_48_R_ID = lvObjMensaje.DataElement48.Substring(3, 19);
                                    Console.Out.WriteLine("SUB_48_R_ID: " + lvObjMensaje.SUB_48_R_ID);
                                    lvObjMensaje.SUB_48_R_GR = lvObjMensaje.DataElement48.Substring(22, 8);
                                    Console.Out.WriteLine("SUB_48_R_GR: " + lvObjMensaje.SUB_48_R_GR);
                                }
                                break;
                            case 49:
                                lvObjMensaje.DataElement49 = temp.Substring(0, 3);
                                temp = temp.Substring(3);
                                Console.Out.WriteLine("P_49: " + lvObjMensaje.DataElement49);
                                break;
                            case 50:
                                lvObjMensaje.DataElement50 = temp.Substring(0, 3);
                                temp = temp.Substring(3);
                                Console.Out.WriteLine("P_50: " + lvObjMensaje.DataElement50);
                                break;
                            case 52:
                                M_fijo = temp.Substring(0, 16);
                                temp = temp.Substring(16);
                                // Field 52 is neither stored nor printed; only its 16-character
                                // length shows, as asterisks.
                                Console.Out.WriteLine("P_52: " + new string('*', M_fijo.Length));
                                break;
                            case 54:
                                long_campo = LVAR(temp, 3);
                                lvObjMensaje.DataElement54 = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("P_54: " + lvObjMensaje.DataElement54);
                                break;
                            case 60:
                                long_campo = LVAR(temp, 3);
                                lvObjMensaje.DataElement60 = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("P_60: " + lvObjMensaje.DataElement60);
                                // As in field 48, the offsets count the 3-digit prefix: FIID is
                                // 3-6, LN is 7-10 and TO is 11-14. The value therefore needs at
                                // least 15 characters including the prefix, or Substring throws.
                                lvObjMensaje.SUB_60_T_FIID = lvObjMensaje.DataElement60.Substring(3, 4);
                                Console.Out.WriteLine("SUB_60_T_FIID: " + lvObjMensaje.SUB_60_T_FIID);
                                lvObjMensaje.SUB_60_T_LN = lvObjMensaje.DataElement60.Substring(7, 4);
                                Console.Out.WriteLine("SUB_60_T_LN: " + lvObjMensaje.SUB_60_T_LN);
                                lvObjMensaje.SUB_60_T_TO = lvObjMensaje.DataElement60.Substring(11, 4);
                                Console.Out.WriteLine("SUB_60_T_TO: " + lvObjMensaje.SUB_60_T_TO);
                                break;
                            case 61:
                                long_campo = LVAR(temp, 3);
                                lvObjMensaje.DataElement61 = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("P_61: " + lvObjMensaje.DataElement61);
                                break;
                            case 63:
                                long_campo = LVAR(temp, 3);
                                lvObjMensaje.DataElement63 = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("P_63: " + lvObjMensaje.DataElement63);
                                // Field 63 is searched for tokens made of "! " plus a
                                // two-character id. Q2, C0 and C4 are cut at a fixed length
                                // measured from the tag start (12, 36 and 22 characters), so each
                                // length covers the tag itself. A token that is not found leaves
                                // its property as it was on the new entMensaje, and that value is
                                // printed anyway.
                                long_campo = lvObjMensaje.DataElement63.IndexOf("! Q2");
                                if (long_campo != -1)
                                {
                                    lvObjMensaje.SUB_63_Q2 = lvObjMensaje.DataElement63.Substring(long_campo, 12);
                                }
                                Console.Out.WriteLine("SUB_63_Q2: " + lvObjMensaje.SUB_63_Q2);
                                long_campo = lvObjMensaje.DataElement63.IndexOf("! C0");
                                if (long_campo != -1)
                                    lvObjMensaje.SUB_63_C0 = lvObjMensaje.DataElement63.Substring(long_campo, 36);
                                Console.Out.WriteLine("SUB_63_C0: " + lvObjMensaje.SUB_63_C0);
                                long_campo = lvObjMensaje.DataElement63.IndexOf("! C4");
                                if (long_campo != -1)
                                    lvObjMensaje.SUB_63_C4 = lvObjMensaje.DataElement63.Substring(long_campo, 22);
                                Console.Out.WriteLine("SUB_63_C4: " + lvObjMensaje.SUB_63_C4);
                                long_campo = lvObjMensaje.DataElement63.IndexOf("! Q1");
                                if (long_campo != -1)
                                {
                                    // posicion comes from a substring that starts at the tag, so
                                    // it is already a length: Q1 runs from its tag up to, but not
                                    // including, the next " !". For example, "! Q1 ABC ! 04..."
                                    // gives "! Q1 ABC".
                                    posicion = lvObjMensaje.DataElement63.Substring(long_campo).IndexOf(" !");
                                    lvObjMensaje.SUB_63_Q1 = lvObjMensaje.DataElement63.Substring(long_campo, posicion);
                                }
                                Console.Out.WriteLine("SUB_63_Q1: " + lvObjMensaje.SUB_63_Q1);
                                long_campo = lvObjMensaje.DataElement63.IndexOf("! 04");
                                if (long_campo != -1)
                                {
                                    // For "! 04", posicion is the length of the rest of the field,
                                    // so SUB_63_04 takes everything from the tag to the end of
                                    // field 63.
                                    M_fijo = lvObjMensaje.DataElement63.Substring(long_campo);
                                    posicion = M_fijo.Length;
                                    if (posicion == -1)
                                        lvObjMensaje.SUB_63_04 = M_fijo;
                                    else
                                        lvObjMensaje.SUB_63_04 = lvObjMensaje.DataElement63.Substring(long_campo, posicion);
                                }
                                Console.Out.WriteLine("SUB_63_04: " + lvObjMensaje.SUB_63_04);
                                break;
                        }
                    }
                    P1_Bitmap = P1_Bitmap.Substring(1);
                }
                // Calcular II-Bitmap secundario; without field 1 it is empty and no field is read.
                P3_Bitmap = hex2binaryPorByte(P2_Bitmap);
                Console.Out.WriteLine("P1-Secundary Bitmap: " + P3_Bitmap);
                // Pass p tests the first remaining character, which is bit p of the secondary
                // bitmap counted from 65. The Length test also ends the loop once the expanded
                // bitmap runs out, even if it holds fewer than 64 bits.
                for (int p = 65; p <= 128 && P3_Bitmap.Length > 0; p++)
                {
                    if (P3_Bitmap.Substring(0, 1).Equals("1"))
                    {
                        switch (p)
                        {
                            case 70:
                                M_fijo = temp.Substring(0, 3);
                                temp = temp.Substring(3);
                                Console.Out.WriteLine("S_70: " + M_fijo);
                                break;
                            case 90:
                                // Field 90 is a fixed 42 characters, split into 0-3, 4-15, 16-19,
                                // 20-27 and 28-31. The last 10 characters are stored only as part
                                // of SystemElement90.
                                lvObjMensaje.SystemElement90 = temp.Substring(0, 42);
                                temp = temp.Substring(42);
                                Console.Out.WriteLine("S_90: " + lvObjMensaje.SystemElement90);
                                lvObjMensaje.SUB_90_O_TYP = lvObjMensaje.SystemElement90.Substring(0, 4);
                                Console.Out.WriteLine("SUB_90_O_TYP: " + lvObjMensaje.SUB_90_O_TYP);
                                lvObjMensaje.SUB_90_O_SQN = lvObjMensaje.SystemElement90.Substring(4, 12);
                                Console.Out.WriteLine("SUB_90_O_SQN: " + lvObjMensaje.SUB_90_O_SQN);
                                lvObjMensaje.SUB_90_TR_DT = lvObjMensaje.SystemElement90.Substring(16, 4);
                                Console.Out.WriteLine("SUB_90_TR_DT: " + lvObjMensaje.SUB_90_TR_DT);
                                lvObjMensaje.SUB_90_TR_TM = lvObjMensaje.SystemElement90.Substring(20, 8);
                                Console.Out.WriteLine("SUB_90_TR_TM: " + lvObjMensaje.SUB_90_TR_TM);
                                lvObjMensaje.SUB_90_O_CD = lvObjMensaje.SystemElement90.Substring(28, 4);
                                Console.Out.WriteLine("SUB_90_O_CD: " + lvObjMensaje.SUB_90_O_CD);
                                break;
                            case 95:
                                // Field 95 is also a fixed 42 characters; only its first 12 are
                                // taken as SUB_95_ACT_AM.
                                lvObjMensaje.SystemElement95 = temp.Substring(0, 42);
                                temp = temp.Substring(42);
                                Console.Out.WriteLine("S_95: " + lvObjMensaje.SystemElement95);
                                lvObjMensaje.SUB_95_ACT_AM = lvObjMensaje.SystemElement95.Substring(0, 12);
                                Console.Out.WriteLine("SUB_95_ACT_AM: " + lvObjMensaje.SUB_95_ACT_AM);
                                break;
                            case 100:
                                long_campo = LVAR(temp, 2);
                                lvObjMensaje.SystemElement100 = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("S_100: " + lvObjMensaje.SystemElement100);
                                break;
                            case 102:
                                long_campo = LVAR(temp, 2);
                                M_fijo = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("S_102: " + M_fijo);
                                break;
                            case 120:
                                long_campo = LVAR(temp, 3);
                                M_fijo = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("S_120: " + M_fijo);
                                break;
                            case 121:
                                long_campo = LVAR(temp, 3);
                                lvObjMensaje.SystemElement121 = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("S_121: " + lvObjMensaje.SystemElement121);
                                break;
                            case 123:
                                long_campo = LVAR(temp, 3);
                                lvObjMensaje.SystemElement123 = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("S_123: " + lvObjMensaje.SystemElement123);
                                break;
                            case 124:
                                long_campo = LVAR(temp, 3);
                                M_fijo = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("S_124: " + M_fijo);
                                break;
                            case 125:
                                long_campo = LVAR(temp, 3);
                                lvObjMensaje.SystemElement125 = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("S_125: " + lvObjMensaje.SystemElement125);
                                // The field 125 parts are read only when HeaderPart2 is "02"; with
                                // any other header the value is still stored and consumed. The
                                // offsets count the 3-digit prefix, so the last part, at offset
                                // 14, needs a value of at least 15 characters.
                                if (lvObjMensaje.HeaderPart2.Equals("02"))
                                {
                                    lvObjMensaje.SUB_125_SERV = lvObjMensaje.SystemElement125.Substring(3, 2);
                                    Console.Out.WriteLine("SUB_125_SERV: " + lvObjMensaje.SUB_125_SERV);
                                    lvObjMensaje.SUB_125_ORIG = lvObjMensaje.SystemElement125.Substring(5, 4);
                                    Console.Out.WriteLine("SUB_125_ORIG: " + lvObjMensaje.SUB_125_ORIG);
                                    lvObjMensaje.SUB_125_DEST = lvObjMensaje.SystemElement125.Substring(9, 4);
                                    Console.Out.WriteLine("SUB_125_DEST: " + lvObjMensaje.SUB_125_DEST);
                                    lvObjMensaje.SUB_125_DRAFT = lvObjMensaje.SystemElement125.Substring(13, 1);
                                    Console.Out.WriteLine("SUB_125_DRAFT: " + lvObjMensaje.SUB_125_DRAFT);
                                    lvObjMensaje.SUB_125_FLAG = lvObjMensaje.SystemElement125.Substring(14, 1);
                                    Console.Out.WriteLine("SUB_125_FLAG: " + lvObjMensaje.SUB_125_FLAG);
                                }
                                break;
                            case 126:
                                long_campo = LVAR(temp, 3);
                                lvObjMensaje.SystemElement126 = temp.Substring(0, long_campo);
                                temp = temp.Substring(long_campo);
                                Console.Out.WriteLine("S_126: " + lvObjMensaje.SystemElement126);
                                break;
                        }
                    }
                    P3_Bitmap = P3_Bitmap.Substring(1);
                }
            }
            catch (Exception)
            {
                // throw with no operand rethrows the same exception with its original stack trace.
                throw;
            }
            // The result is returned only if the whole walk succeeds. Characters still left in
            // temp after the last present field are ignored.
            return lvObjMensaje;
        }
        /// <summary>
        /// Parses the whole string as one 64-bit number, so it accepts at most 16 hex digits.
        /// PadLeft restores the leading zeros the conversion drops, four per digit: "0F" gives 15,
        /// then "1111", then "00001111". With the top bit set, as in "8000000000000000", ToInt64
        /// returns a negative value whose base-2 form is still the full 64-bit pattern.
        /// </summary>
        private string hex2binary(string hex)
        {
            string result = "";
            result = Convert.ToString(Convert.ToInt64(hex, 16), 2).PadLeft(hex.Length * 4, '0');
            return result;
        }

        /// <summary>
        /// Left-pads the bits to a multiple of 8 and emits two uppercase hex digits per byte, so
        /// the output length is always even. For example, "101" becomes "00000101" and then "05",
        /// and 64 bits give 16 hex digits.
        /// </summary>
        public string Bin2Hex(string binary)
        {
            // Convert a series of zeros and ones to hex
            System.Text.StringBuilder sb = new System.Text.StringBuilder(binary.Length / 8 + 1);

            // Pad the left with zeros in 8-bit increments
            int mod4Len = binary.Length % 8;
            if (mod4Len != 0)
            {
                // Rounds the length up to the next multiple of 8; for example, 12 bits become 16
                // by adding four leading zeros.
                binary = binary.PadLeft(((binary.Length / 8) + 1) * 8, '0');
            }

            // Convert each set of 8 bits to hex
            for (int i = 0; i < binary.Length; i += 8)
            {
                string t = binary.Substring(i, 8);

                sb.AppendFormat("{0:X2}", Convert.ToByte(t, 2));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts two hex digits at a time, so unlike hex2binary it handles a string of any even
        /// length, and an empty string gives an empty result. Each byte's base-2 digits are read
        /// back as a decimal integer and formatted with D8 to restore leading zeros: "05" gives 5,
        /// then "101", then 101, then "00000101". An odd length makes the last Substring throw.
        /// </summary>
        private string hex2binaryPorByte(string valor)
        {
            string result = "";

            for (int i = 0; i < valor.Length; i += 2)
            {
                string hex = valor.Substring(i, 2);
                byte dec = Convert.ToByte(hex, 16);
                string result2 = string.Format("{0:D8}", int.Parse(Convert.ToString(dec, 2)));
                result = result + result2;
            }
            return result;

        }

        /// <summary>
        /// Reads a prefix of dato digits and returns that length plus dato, which is the total
        /// number of characters the field occupies with its prefix. For example, "015..." with dato
        /// 3 gives 18. A prefix of exactly two spaces with dato 2, or three spaces with dato 3,
        /// gives 0; any other non-numeric prefix makes int.Parse throw.
        /// </summary>
        private int LVAR(string campo, int dato)
        {
            int longitud = 0;

            if (campo.Substring(0, dato).Equals("  "))
            {
                longitud = 0;
            }
            else if (campo.Substring(0, dato).Equals("   "))
            {
                longitud = 0;
            }

            else
            {
                longitud = int.Parse(campo.Substring(0, dato));
                longitud = longitud + dato;
            }
            return longitud;
        }

        /// <summary>
        /// Returns 76 when campo starts with "%" and dato is at least 2, otherwise 0. Only the i =
        /// 1 pass can match, because a longer prefix never equals the one-character "%".
        /// </summary>
        private int TRACK1(string campo, int dato)
        {
            int longitud = 0;
            for (int i = 1; i < dato; i++)
            {
                if (campo.Substring(0, i).Equals("%"))
                {
                    longitud = 76;
                }
            }
            return longitud;
        }

        /// <summary>
        /// Returns the 4-character type at offset 12, just after the 12-character header, when it
        /// is one of the listed types, and an empty string otherwise. For example, a text whose
        /// characters 12-15 are "0200" returns "0200", while "0100" returns "". A text shorter than
        /// 16 characters makes Substring throw, which also yields "".
        /// </summary>
        public string ValidaMensaje(string mensaje)
        {
            string msg_type = mensaje;

            try
            {
                msg_type = msg_type.Substring(12);

                msg_type = msg_type.Substring(0, 4);

                if (msg_type.Equals("0810"))
                {
                    msg_type = "0810";
                }
                else if (msg_type.Equals("0800"))
                {
                    msg_type = "0800";
                }
                else if (msg_type.Equals("0420"))
                {
                    msg_type = "0420";
                }
                else if (msg_type.Equals("0430"))
                {
                    msg_type = "0430";
                }
                else if (msg_type.Equals("0210"))
                {
                    msg_type = "0210";
                }
                else if (msg_type.Equals("0200"))
                {
                    msg_type = "0200";
                }
                else if (msg_type.Equals("0220"))
                {
                    msg_type = "0220";
                }
                else if (msg_type.Equals("0221"))
                {
                    msg_type = "0221";
                }
                else if (msg_type.Equals("0230"))
                {
                    msg_type = "0230";
                }
                else
                {
                    msg_type = "";
                }
            }
            catch (Exception)
            {
                msg_type = "";
            }

            return msg_type;


        }

        /// <summary>
        /// Builds an 0810 response from a request by keeping its header, replacing its type,
        /// setting bit 39 in the bitmap, and inserting "00" just before a short trailer taken from
        /// the end of the text. A 71-character text has a 13-character header; any other length is
        /// treated as having a 12-character header.
        /// </summary>
        public string ValidaEcho(string text)
        {
            string temp = text;
            string bit_map2 = "";
            string bit_map = "";
            string msg_ech = "";

            try
            {
                string header;
                if (text.Length == 71)
                {
                    header = temp.Substring(0, 13);

                    temp = temp.Substring(13);
                    temp = temp.Substring(4);

                    // The 16 hex digits after the 4-character type are the primary bitmap. The
                    // incoming type itself is discarded, since the response always carries "0810".
                    bit_map2 = hex2binary(temp.Substring(0, 16));
                    temp = temp.Substring(16);

                    // Index 38 is bit 39 counting from 1. The first 38 bits are kept, bit 39 is
                    // forced to 1, and indexes 39-63 (25 bits) follow, which keeps 64 bits so that
                    // Bin2Hex again yields 16 hex digits.
                    msg_ech = bit_map2.Substring(0, 38) + "1";
                    bit_map2 = msg_ech + bit_map2.Substring(39, 25);

                    bit_map = Bin2Hex(bit_map2);


                    msg_ech = header + "0810" + bit_map;

                    string terminal;

                    terminal = "";

                    if (text.Length == 68)
                    {
                        terminal = temp.Substring(temp.Length - 4);
                        temp = temp.Substring(0, temp.Length - 4);

                    }
                    else
                    {
                        terminal = temp.Substring(temp.Length - 4);
                        temp = temp.Substring(0, temp.Length - 4);

                    }

                    // For a 71-character text, 13 + 4 + 16 = 33 characters have been consumed,
                    // leaving 38. These are copied unchanged except that their last four
                    // characters move behind the inserted "00".
                    msg_ech = msg_ech + temp + "00" + terminal;

                }
                else
                {

                    header = temp.Substring(0, 12);

                    temp = temp.Substring(12);
                    temp = temp.Substring(4);

                    bit_map2 = hex2binary(temp.Substring(0, 16));
                    temp = temp.Substring(16);

                    msg_ech = bit_map2.Substring(0, 38) + "1";
                    bit_map2 = msg_ech + bit_map2.Substring(39, 25);

                    bit_map = Bin2Hex(bit_map2);

                    msg_ech = header + "0810" + bit_map;

                    string terminal;

                    terminal = "";

                    // In this 12-character-header path, a 68-character text keeps its last four
                    // characters as the trailer, and any other length keeps its last three.
                    if (text.Length == 68)
                    {
                        terminal = temp.Substring(temp.Length - 4);
                        temp = temp.Substring(0, temp.Length - 4);

                    }
                    else
                    {
                        terminal = temp.Substring(temp.Length - 3);
                        temp = temp.Substring(0, temp.Length - 3);

                    }

                    msg_ech = msg_ech + temp + "00" + terminal;

                }


            }
            catch (Exception ex)
            {
                // The full exception text goes to the console, and the caller sees only an empty
                // string.
                Console.Out.WriteLine("Error validar Echo: " + ex);
                msg_ech = "";
            }
            return msg_ech;
        }

        /// <summary>
        /// Returns MMDD. For example, month 7, day 4 gives "0704".
        /// </summary>
        private string CalcularFecha()
        {
            string month = DateTime.Now.Month.ToString();

            if (month.Length == 1)
                month = "0" + month;

            string day = DateTime.Now.Day.ToString();

            if (day.Length == 1)
                day = "0" + day;

            string date = month + day;

            return date;
        }
        /// <summary>
        /// Returns HHmmss on the 24-hour clock with each part padded to two digits; for example,
        /// 9:05:03 gives "090503".
        /// </summary>
        private string CalcularTiempo()
        {
            string hour = DateTime.Now.Hour.ToString();

            if (hour.Length == 1)
                hour = "0" + hour;

            string min = DateTime.Now.Minute.ToString();

            if (min.Length == 1)
                min = "0" + min;

            string sec = DateTime.Now.Second.ToString();

            if (sec.Length == 1)
                sec = "0" + sec;

            string time = hour + min + sec;

            return time;
        }
        /// <summary>
        /// Right-pads with spaces up to longitud, so "AB" with 5 gives "AB   ". A value that is
        /// already as long or longer is returned unchanged, never cut.
        /// </summary>
        private string Completar(string campo, int longitud)
        {
            int tamano = campo.Length;

            while (tamano < longitud)
            {
                campo = campo + " ";
                tamano++;
            }

            return campo;
        }

        /// <summary>
        /// Left-pads with zeros up to longitud, so "42" with 6 gives "000042". Longer values are
        /// returned uncut.
        /// </summary>
        private string CompletarCeros(string campo, int longitud)
        {
            int tamano = campo.Length;

            while (tamano < longitud)
            {
                campo = "0" + campo;
                tamano++;
            }

            return campo;
        }
        /// <summary>
        /// Turns a decimal amount into a digit string with two implied decimals, left-padded with
        /// zeros to longitud. "12.34" gives "1234", "12.5" gives "1250" and "7" gives "700"; with
        /// longitud 12, "12.5" becomes "000000001250".
        /// </summary>
        private string CalcularMonto(string campo, int longitud)
        {
            string dec = "00";
            int posicion;

            if (campo.Contains("."))
            {
                posicion = campo.IndexOf(".");
                // Exactly two characters after the point are kept as they are. In any other case
                // only the last character is kept and a zero is appended, so "12.345" gives
                // "1250".
                if ((campo.Length - 3) == posicion)
                {
                    dec = campo.Substring(campo.Length - 2, 2);
                    campo = campo.Substring(0, posicion) + dec;
                }
                else
                {
                    dec = campo.Substring(campo.Length - 1, 1) + "0";
                    campo = campo.Substring(0, posicion) + dec;
                }

                campo = campo.Replace(".", "");
            }
            else
            {
                campo = campo + dec;
            }

            int tamano = campo.Length;

            while (tamano < longitud)
            {
                campo = "0" + campo;
                tamano++;
            }

            return campo;
        }
        /// <summary>
        /// Trims surrounding whitespace and strips leading zeros, so "  000123 " gives "123". An
        /// empty or all-zero string leaves nothing for Substring(0, 1) to read, and it throws.
        /// </summary>
        private string ValidarReferencia(string mensaje)
        {
            int fin = 0;

            mensaje = mensaje.Trim();

            while (fin == 0)
            {
                if (mensaje.Substring(0, 1).Equals("0"))
                {
                    mensaje = mensaje.Substring(1);
                }
                else
                {
                    fin = 1;
                }
            }

            return mensaje;
        }

        /// <summary>
        /// Appends a block to app&lt;year&gt;-&lt;month&gt;-&lt;day&gt;.xml in the current
        /// directory: a time-of-day line, the data, then a separator line. Month and day are not
        /// zero-padded, and the file is opened and closed on each call.
        /// </summary>
        private void LogAplicacion(string datos)
        {
            string StringFileRed = "app" + DateTime.Now.Year.ToString() +  "-" + 
                    DateTime.Now.Month.ToString()+ "-" + DateTime.Now.Day.ToString() + ".xml";
            StreamWriter filered = File.AppendText(StringFileRed);
            filered.WriteLine(DateTime.Now.TimeOfDay + ":" + "   ");
            filered.WriteLine(datos);
            filered.WriteLine("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");

            filered.Close();
        }

    }
}
