/*
 * Carries one decoded ISO 8583 message as plain strings. Each header part, numbered data element
 * and sub-piece has a private field behind a property that only stores and returns it. The
 * property names match the columns the tests read from tbl_tra_iso and sss_trans (H_0007, P_11,
 * P_37, SUB_35_PAN, SUB_125_DRAFT), so one instance stands for one stored row. Most fields start
 * null; only field 5 and the field 43 group have defaults. A parent field and its SUB_ pieces are
 * independent: setting DataElement35 leaves SUB_35_PAN untouched, so whoever fills the object must
 * set both.
 */
namespace TraductorISO
{
    /// <summary>
    /// One message, field by field, as plain strings. Header parts are h_0001 to h_0006, then the
    /// message type and the primary bitmap, DataElement/SystemElement are the numbered fields, and
    /// SUB_ entries are pieces split out of a parent field.
    /// </summary>
    public class entMensaje
    {
        /// <summary>
        /// Header parts one to six, read back through HeaderPart1 to HeaderPart6.
        /// </summary>
        string h_0001;
        string h_0002;
        string h_0003;
        string h_0004;
        string h_0005;
        string h_0006;
        /// <summary>
        /// The seventh and eighth header slots hold the message type and primary bitmap. They are
        /// exposed as MessageType and PrimaryBitmap rather than HeaderPart7 and HeaderPart8.
        /// </summary>
        string h_0007;
        string h_0008;
        /// <summary>
        /// Data elements use p_ plus the element number. Only the numbers declared here have a
        /// slot, so there is none for elements such as 6, 10 or 14.
        /// </summary>
        string p_1;
        string p_2;
        string p_3;
        /// <summary>
        /// These pieces of field 3 are kept apart from p_3, and nothing here derives them from it.
        /// </summary>
        string sub_3_TR_TYP;
        string sub_3_TR_FRN_ACC;
        string sub_3_TR_TO_ACC;
        /// <summary>
        /// Field 4 is the amount, twelve digits in the tests ("000000012345"). The Sentinel rows
        /// show it landing in P_4_484 when field 49 is "484" and in P_4_OTRA otherwise, with the
        /// other column null.
        /// </summary>
        string p_4;
        /// <summary>
        /// Field 5 defaults to "0", so an unset value is stored as "0" instead of the empty string
        /// Parametro writes for null.
        /// </summary>
        string p_5 = "0";
        /// <summary>
        /// Field 7 is ten digits in the echo messages of the tests.
        /// </summary>
        string p_7;
        string p_9;
        /// <summary>
        /// Field 11 is six digits in the tests (for example "300001"). Field 37 is built as
        /// "000000" plus that value, giving twelve characters such as "000000300001".
        /// </summary>
        string p_11;
        string p_12;
        string p_13;
        string p_17;
        string p_18;
        string p_19;
        string p_22;
        string p_32;
        /// <summary>
        /// Field 35 keeps its two-digit length prefix. In the tests
        /// "374111111111111111=XXXX1010000012345XXX" starts with "37", and 16 + 1 + 4 + 13 + 3 = 37
        /// characters follow. SUB_35_PAN holds the 16 digits before the "=".
        /// </summary>
        string p_35;
        string sub_35_BIN;
        string sub_35_PAN;
        string sub_35_ED;
        string p_37;
        /// <summary>
        /// These are response fields: in the tests a 0210 carries "654321" in field 38 and "00" in
        /// field 39, and both are copied to the Sentinel row.
        /// </summary>
        string p_38;
        string p_39;
        string p_41;
        /// <summary>
        /// Field 43 and its four parts default to "". Since GuardaSentinel reads the parts into a
        /// new entMensaje, these defaults are what it keeps when no earlier row matches.
        /// </summary>
        string p_43="";
        /// <summary>
        /// These are field 43's pieces. The tests store the text "COMERCIO DE PRUEBA SA" in
        /// SUB_43_TRM_OW and read the same text back from sss_trans.
        /// </summary>
        string sub_43_TRM_OW="";
        string sub_43_TRM_TC="";
        string sub_43_TRM_TS="";
        string sub_43_TRM_TCO="";
        string p_45;
        string p_48;
        /// <summary>
        /// These are the pieces of field 48. The test value "027RETAILER00000000001GRUPO001" is a
        /// three-digit length 27, followed by SUB_48_R_ID "RETAILER00000000001" (19 characters) and
        /// SUB_48_R_GR "GRUPO001" (8); 19 + 8 = 27. A field 48 of three blanks still lets the
        /// fields after it decode.
        /// </summary>
        string sub_48_R_ID;
        string sub_48_R_GR;
        string p_49;
        string p_50;
        string p_54;
        string p_60;
        string sub_60_T_FIID;
        string sub_60_T_LN;
        string sub_60_T_TO;
        string p_61;
        string p_63;
        /// <summary>
        /// These are the pieces of field 63. In tbl_tra_iso, SUB_63_Q2 holds the whole tagged piece
        /// "! Q200002 01". The joined sss_trans row holds only "01" there, with "3", "2" and "9" in
        /// SUB_63_Q1, SUB_63_C0 and SUB_63_04. So the same name carries different text at each
        /// stage.
        /// </summary>
        string sub_63_Q2;
        string sub_63_C0;
        string sub_63_C4;
        string sub_63_Q1;
        string sub_63_04;
        /// <summary>
        /// Elements 90 and above take the s_ prefix and SystemElement property names, while their
        /// pieces still use sub_.
        /// </summary>
        string s_90;
        string sub_90_O_TYP;
        string sub_90_O_SQN;
        string sub_90_TR_DT;
        string sub_90_TR_TM;
        string sub_90_O_CD;
        string sub_90_FLL;
        /// <summary>
        /// In the tests, a five-character "12345" in S_95 and a null S_95 both reach sss_trans
        /// unchanged, so this value cannot be relied on to hold 12 characters.
        /// </summary>
        string s_95;
        string sub_95_ACT_AM;
        string sub_95_FLL;
        string s_100;
        string s_121;
        string s_123;
        /// <summary>
        /// Field 125 keeps its length prefix too. The test value "012SVORIGDEST1N" is "012"
        /// followed by 12 characters, and the Sentinel row built from it has SUB_125_DRAFT "1".
        /// </summary>
        string s_125;
        string sub_125_SERV;
        string sub_125_ORIG;
        string sub_125_DEST;
        string sub_125_DRAFT;
        string sub_125_FLAG;
        string s_126;

        /// <summary>
        /// Every property is a plain get/set with no validation, so null, empty and oversize values
        /// all pass through to the database inserts unchanged.
        /// </summary>
        public string HeaderPart1
        {
            get { return h_0001;}
            set { h_0001 = value;}
        }
        public string HeaderPart2
        {
            get { return h_0002; }
            set { h_0002 = value; }
        }
        public string HeaderPart3
        {
            get { return h_0003; }
            set { h_0003 = value; }
        }
        public string HeaderPart4
        {
            get { return h_0004; }
            set { h_0004 = value; }
        }
        public string HeaderPart5
        {
            get { return h_0005; }
            set { h_0005 = value; }
        }
        public string HeaderPart6
        {
            get { return h_0006; }
            set { h_0006 = value; }
        }
        /// <summary>
        /// MessageType is stored as column H_0007, which GuardaSentinel filters on
        /// ('0200','0220','0420') when it looks up the earlier row.
        /// </summary>
        public string MessageType
        {
            get { return h_0007; }
            set { h_0007 = value; }
        }

        /// <summary>
        /// This is a 16-hex-digit bitmap such as "B238840128A1801A" from the tests. Its first digit
        /// B (1011) sets bits 1, 3 and 4. The remaining digits set 7, 11, 12, 13, 17, 22, 32, 35,
        /// 37, 41, 43, 48, 49, 60, 61 and 63, the data elements declared above.
        /// </summary>
        public string PrimaryBitmap
        {
            get { return h_0008; }
            set { h_0008 = value; }
        }

        /// <summary>
        /// Under ISO 8583, bit 1 marks a secondary bitmap. In the tests that bitmap is
        /// "0000000000000008", whose last digit 8 (1000) sets only bit 125.
        /// </summary>
        public string DataElement1
        {
            get { return p_1; }
            set { p_1 = value; }
        }

        /// <summary>
        /// The test requests carry no field 2. One test turns bitmap digit B into F (1111) to add
        /// bit 2, and places 16 digits where its data goes.
        /// </summary>
        public string DataElement2
        {
            get { return p_2; }
            set { p_2 = value; }
        }
        public string DataElement3
        {
            get { return p_3; }
            set { p_3 = value; }
        }

        public string SUB_3_TR_TYP
        {
            get { return sub_3_TR_TYP; }
            set { sub_3_TR_TYP = value; }
        }
        public string SUB_3_TR_FRN_ACC
        {
            get { return sub_3_TR_FRN_ACC; }
            set { sub_3_TR_FRN_ACC = value; }
        }
        public string SUB_3_TR_TO_ACC
        {
            get { return sub_3_TR_TO_ACC; }
            set { sub_3_TR_TO_ACC = value; }
        }
        public string DataElement4
        {
            get { return p_4; }
            set { p_4 = value; }
        }

        public string DataElement5
        {
            get { return p_5; }
            set { p_5 = value; }
        }
        public string DataElement7
        {
            get { return p_7; }
            set { p_7 = value; }
        }
        public string DataElement9
        {
            get { return p_9; }
            set { p_9 = value; }
        }
        /// <summary>
        /// Field 11 is the key that links a response to its stored request in GuardaSentinel,
        /// through column P_11.
        /// </summary>
        public string DataElement11
        {
            get { return p_11; }
            set { p_11 = value; }
        }
        public string DataElement12
        {
            get { return p_12; }
            set { p_12 = value; }
        }
        public string DataElement13
        {
            get { return p_13; }
            set { p_13 = value; }
        }
        public string DataElement17
        {
            get { return p_17; }
            set { p_17 = value; }
        }
        public string DataElement18
        {
            get { return p_18; }
            set { p_18 = value; }
        }
        public string DataElement19
        {
            get { return p_19; }
            set { p_19 = value; }
        }
        public string DataElement22
        {
            get { return p_22; }
            set { p_22 = value; }
        }
        public string DataElement32
        {
            get { return p_32; }
            set { p_32 = value; }
        }

        public string DataElement35
        {
            get { return p_35; }
            set { p_35 = value; }
        }
        public string SUB_35_BIN
        {
            get { return sub_35_BIN; }
            set { sub_35_BIN = value; }
        }
        public string SUB_35_PAN
        {
            get { return sub_35_PAN; }
            set { sub_35_PAN = value; }
        }
        public string SUB_35_ED
        {
            get { return sub_35_ED; }
            set { sub_35_ED = value; }
        }
        public string DataElement37
        {
            get { return p_37; }
            set { p_37 = value; }
        }
        public string DataElement38
        {
            get { return p_38; }
            set { p_38 = value; }
        }
        public string DataElement39
        {
            get { return p_39; }
            set { p_39 = value; }
        }
        public string DataElement41
        {
            get { return p_41; }
            set { p_41 = value; }
        }
        public string DataElement43
        {
            get { return p_43; }
            set { p_43 = value; }
        }
        public string SUB_43_TRM_OW
        {
            get { return sub_43_TRM_OW; }
            set { sub_43_TRM_OW = value; }
        }
        public string SUB_43_TRM_TC
        {
            get { return sub_43_TRM_TC; }
            set { sub_43_TRM_TC = value; }
        }
        public string SUB_43_TRM_TS
        {
            get { return sub_43_TRM_TS; }
            set { sub_43_TRM_TS = value; }
        }
        public string SUB_43_TRM_TCO
        {
            get { return sub_43_TRM_TCO; }
            set { sub_43_TRM_TCO = value; }
        }
        public string DataElement45
        {
            get { return p_45; }
            set { p_45 = value; }
        }
        public string DataElement48
        {
            get { return p_48; }
            set { p_48 = value; }
        }
        public string SUB_48_R_ID
        {
            get { return sub_48_R_ID; }
            set { sub_48_R_ID = value; }
        }
        public string SUB_48_R_GR
        {
            get { return sub_48_R_GR; }
            set { sub_48_R_GR = value; }
        }
        /// <summary>
        /// Field 49 is compared as the text "484" to choose which amount column receives field 4;
        /// leading spaces or a different length count as not equal.
        /// </summary>
        public string DataElement49
        {
            get { return p_49; }
            set { p_49 = value; }
        }
        public string DataElement50
        {
            get { return p_50; }
            set { p_50 = value; }
        }
        public string DataElement54
        {
            get { return p_54; }
            set { p_54 = value; }
        }
        public string DataElement60
        {
            get { return p_60; }
            set { p_60 = value; }
        }
        public string SUB_60_T_FIID
        {
            get { return sub_60_T_FIID; }
            set { sub_60_T_FIID = value; }
        }
        public string SUB_60_T_LN
        {
            get { return sub_60_T_LN; }
            set { sub_60_T_LN = value; }
        }
        public string SUB_60_T_TO
        {
            get { return sub_60_T_TO; }
            set { sub_60_T_TO = value; }
        }
        public string DataElement61
        {
            get { return p_61; }
            set { p_61 = value; }
        }
        public string DataElement63
        {
            get { return p_63; }
            set { p_63 = value; }
        }
        public string SUB_63_Q2
        {
            get { return sub_63_Q2; }
            set { sub_63_Q2 = value; }
        }
        public string SUB_63_C0
        {
            get { return sub_63_C0; }
            set { sub_63_C0 = value; }
        }
        public string SUB_63_C4
        {
            get { return sub_63_C4; }
            set { sub_63_C4 = value; }
        }
        public string SUB_63_Q1
        {
            get { return sub_63_Q1; }
            set { sub_63_Q1 = value; }
        }
        public string SUB_63_04
        {
            get { return sub_63_04; }
            set { sub_63_04 = value; }
        }
        public string SystemElement90
        {
            get { return s_90; }
            set { s_90 = value; }
        }
        public string SUB_90_O_TYP
        {
            get { return sub_90_O_TYP; }
            set { sub_90_O_TYP = value; }
        }
        public string SUB_90_O_SQN
        {
            get { return sub_90_O_SQN; }
            set { sub_90_O_SQN = value; }
        }
        public string SUB_90_TR_DT
        {
            get { return sub_90_TR_DT; }
            set { sub_90_TR_DT = value; }
        }
        public string SUB_90_TR_TM
        {
            get { return sub_90_TR_TM; }
            set { sub_90_TR_TM = value; }
        }
        public string SUB_90_O_CD
        {
            get { return sub_90_O_CD; }
            set { sub_90_O_CD = value; }
        }
        public string SUB_90_FLL
        {
            get { return sub_90_FLL; }
            set { sub_90_FLL = value; }
        }
        /// <summary>
        /// GuardaSentinel keeps only the first 12 characters of this value and expects at least 12
        /// whenever it is set.
        /// </summary>
        public string SystemElement95
        {
            get { return s_95; }
            set { s_95 = value; }
        }
        public string SUB_95_ACT_AM
        {
            get { return sub_95_ACT_AM; }
            set { sub_95_ACT_AM = value; }
        }
        public string SUB_95_FLL
        {
            get { return sub_95_FLL; }
            set { sub_95_FLL = value; }
        }
        public string SystemElement100
        {
            get { return s_100; }
            set { s_100 = value; }
        }
        public string SystemElement121
        {
            get { return s_121; }
            set { s_121 = value; }
        }
        public string SystemElement123
        {
            get { return s_123; }
            set { s_123 = value; }
        }
        public string SystemElement125
        {
            get { return s_125; }
            set { s_125 = value; }
        }
        public string SUB_125_SERV
        {
            get { return sub_125_SERV; }
            set { sub_125_SERV = value; }
        }
        public string SUB_125_ORIG
        {
            get { return sub_125_ORIG; }
            set { sub_125_ORIG = value; }
        }
        public string SUB_125_DEST
        {
            get { return sub_125_DEST; }
            set { sub_125_DEST = value; }
        }
        public string SUB_125_DRAFT
        {
            get { return sub_125_DRAFT; }
            set { sub_125_DRAFT = value; }
        }
        public string SUB_125_FLAG
        {
            get { return sub_125_FLAG; }
            set { sub_125_FLAG = value; }
        }
        public string SystemElement126
        {
            get { return s_126; }
            set { s_126 = value; }
        }


    }
}
