/*
 * Holds one message as a flat set of string fields, each exposed through a property whose getter
 * returns the backing field and whose setter stores the value unchanged. Fields are grouped by
 * prefix: H_ header values, P_ and S_ numbered fields, and SUB_n_ parts that sit beside the P_n or
 * S_n field with the same number. The class keeps no link between a whole field and its parts, so
 * whoever fills an instance must keep both sides consistent. Nothing here parses, validates, pads
 * or checks lengths, and with no constructor shown, a field without an initializer starts as null.
 */
namespace Sentinel
{
    public class entMensaje
    {
        #region Campos ISO Bit Map
        /// <summary>
        /// Header values. Like most fields in this region they stay null until a caller assigns
        /// them, so readers must handle null for anything that was never set.
        /// </summary>
        private string h_0001;
        private string h_0002;
        private string h_0003;
        private string h_0004;
        private string h_0005;
        private string h_0006;
        private string h_0007;
        private string h_0008;
        /// <summary>
        /// Numbered fields start here. The number in each name is the only thing that ties a field
        /// to the SUB_ parts listed right after it.
        /// </summary>
        private string p_1;
        private string p_2;
        private string p_3;
        /// <summary>
        /// Parts of field 3. They are separate storage: setting P_3 does not fill them, and setting
        /// them does not rebuild P_3.
        /// </summary>
        private string sub_3_TR_TYP;
        private string sub_3_TR_FRN_ACC;
        private string sub_3_TR_TO_ACC;
        private string p_4;
        /// <summary>
        /// This is the only numbered field that defaults to a non-empty value. An instance that
        /// never has P_5 assigned still reports "0" rather than null.
        /// </summary>
        private string p_5 = "0";
        private string p_7;
        private string p_9;
        private string p_11;
        private string p_12;
        private string p_13;
        private string p_17;
        private string p_18;
        private string p_19;
        private string p_22;
        private string p_32;
        private string p_35;
        /// <summary>
        /// Parts of field 35. They are stored independently of P_35, just like the parts of field
        /// 3.
        /// </summary>
        private string sub_35_BIN;
        private string sub_35_PAN;
        private string sub_35_ED;
        private string p_37;
        private string p_38;
        private string p_39;
        private string p_41;
        /// <summary>
        /// Field 43 and its four parts default to the empty string, so they read as "" instead of
        /// null when never set. Code that concatenates or measures values can skip a null check
        /// only for these five, and only if no caller assigns null later.
        /// </summary>
        private string p_43 = "";
        private string sub_43_TRM_OW = "";
        private string sub_43_TRM_TC = "";
        private string sub_43_TRM_TS = "";
        private string sub_43_TRM_TCO = "";
        private string p_45;
        private string p_48;
        /// <summary>
        /// Parts of field 48. They are null until assigned and are not derived from P_48.
        /// </summary>
        private string sub_48_R_ID;
        private string sub_48_R_GR;
        private string p_49;
        private string p_50;
        private string p_54;
        private string p_60; //03 Campos del Subitem 60
        /// <summary>
        /// Parts of field 60. They are held apart from P_60, and no code keeps the two in sync.
        /// </summary>
        private string sub_60_T_FIID;
        private string sub_60_T_LN;
        private string sub_60_T_TO;
        private string p_61;
        private string p_63;
        /// <summary>
        /// Parts of field 63. P_63 is not computed from them, and they are not split out of P_63.
        /// </summary>
        private string sub_63_Q2;
        private string sub_63_C0;
        private string sub_63_C4;
        private string sub_63_Q1;
        private string sub_63_04;
        /// <summary>
        /// From here the whole fields use the S_ prefix instead of P_. The SUB_90_ and SUB_95_
        /// parts follow the same pattern of separate, unsynchronised storage.
        /// </summary>
        private string s_90; //06 Campos del Subitem 90
        private string sub_90_O_TYP;
        private string sub_90_O_SQN;
        private string sub_90_TR_DT;
        private string sub_90_TR_TM;
        private string sub_90_O_CD;
        private string sub_90_FLL;
        private string s_95; //02 Campos del Subitem 95
        private string sub_95_ACT_AM;
        private string sub_95_FLL;
        private string s_100;
        private string s_121;
        private string s_123;
        private string s_125;
        /// <summary>
        /// Parts of field 125. Changing them leaves S_125 as it was.
        /// </summary>
        private string sub_125_SERV;
        private string sub_125_ORIG;
        private string sub_125_DEST;
        private string sub_125_DRAFT;
        private string sub_125_FLAG;
        private string s_126;
        #endregion

        /// <summary>
        /// Kept outside the numbered region and accessed through Fecha_ins. It is a plain string,
        /// so its format is whatever the caller writes.
        /// </summary>
        private string fecha_ins;

        /// <summary>
        /// Like every property in this class, this is a direct pass-through. The setter accepts any
        /// string, including null or empty, without checks, and the getter returns exactly what was
        /// last stored. Because .NET strings are immutable, storing the caller's reference carries
        /// no risk of later outside mutation.
        /// </summary>
        public string H_0001
        {
            get { return h_0001; }
            set { h_0001 = value; }
        }
        public string H_0002
        {
            get { return h_0002; }
            set { h_0002 = value; }
        }
        public string H_0003
        {
            get { return h_0003; }
            set { h_0003 = value; }
        }
        public string H_0004
        {
            get { return h_0004; }
            set { h_0004 = value; }
        }
        public string H_0005
        {
            get { return h_0005; }
            set { h_0005 = value; }
        }
        public string H_0006
        {
            get { return h_0006; }
            set { h_0006 = value; }
        }
        public string H_0007
        {
            get { return h_0007; }
            set { h_0007 = value; }
        }
        public string H_0008
        {
            get { return h_0008; }
            set { h_0008 = value; }
        }
        public string P_1
        {
            get { return p_1; }
            set { p_1 = value; }
        }
        public string P_2
        {
            get { return p_2; }
            set { p_2 = value; }
        }
        public string P_3
        {
            get { return p_3; }
            set { p_3 = value; }
        }
        /// <summary>
        /// The SUB_3_ properties read and write their own fields only. Assigning P_3 above does not
        /// update them.
        /// </summary>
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
        public string P_4
        {
            get { return p_4; }
            set { p_4 = value; }
        }
        /// <summary>
        /// Returns "0" until assigned because of the field initializer. Assigning null afterwards
        /// makes it return null, since the setter does not restore the default.
        /// </summary>
        public string P_5
        {
            get { return p_5; }
            set { p_5 = value; }
        }
        public string P_7
        {
            get { return p_7; }
            set { p_7 = value; }
        }
        public string P_9
        {
            get { return p_9; }
            set { p_9 = value; }
        }
        public string P_11
        {
            get { return p_11; }
            set { p_11 = value; }
        }
        public string P_12
        {
            get { return p_12; }
            set { p_12 = value; }
        }
        public string P_13
        {
            get { return p_13; }
            set { p_13 = value; }
        }
        public string P_17
        {
            get { return p_17; }
            set { p_17 = value; }
        }
        public string P_18
        {
            get { return p_18; }
            set { p_18 = value; }
        }
        public string P_19
        {
            get { return p_19; }
            set { p_19 = value; }
        }
        public string P_22
        {
            get { return p_22; }
            set { p_22 = value; }
        }
        public string P_32
        {
            get { return p_32; }
            set { p_32 = value; }
        }
        public string P_35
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
        public string P_37
        {
            get { return p_37; }
            set { p_37 = value; }
        }
        public string P_38
        {
            get { return p_38; }
            set { p_38 = value; }
        }
        public string P_39
        {
            get { return p_39; }
            set { p_39 = value; }
        }
        public string P_41
        {
            get { return p_41; }
            set { p_41 = value; }
        }
        /// <summary>
        /// Returns "" until assigned, and the four SUB_43_ properties that follow behave the same
        /// way. Assigning null to any of them replaces that empty default with null.
        /// </summary>
        public string P_43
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
        public string P_45
        {
            get { return p_45; }
            set { p_45 = value; }
        }
        public string P_48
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
        public string P_49
        {
            get { return p_49; }
            set { p_49 = value; }
        }
        public string P_50
        {
            get { return p_50; }
            set { p_50 = value; }
        }
        public string P_54
        {
            get { return p_54; }
            set { p_54 = value; }
        }
        /// <summary>
        /// Setting P_60 leaves SUB_60_T_FIID, SUB_60_T_LN and SUB_60_T_TO unchanged, and setting
        /// those parts does not change P_60.
        /// </summary>
        public string P_60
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
        public string P_61
        {
            get { return p_61; }
            set { p_61 = value; }
        }
        public string P_63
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
        /// <summary>
        /// S_90 and the six SUB_90_ properties below are independent values. Filling the parts does
        /// not compose S_90.
        /// </summary>
        public string S_90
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
        /// S_95 is independent of SUB_95_ACT_AM and SUB_95_FLL. If the whole field is needed from
        /// its parts, the caller must assemble it.
        /// </summary>
        public string S_95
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
        public string S_100
        {
            get { return s_100; }
            set { s_100 = value; }
        }
        public string S_121
        {
            get { return s_121; }
            set { s_121 = value; }
        }
        public string S_123
        {
            get { return s_123; }
            set { s_123 = value; }
        }
        /// <summary>
        /// Setting the SUB_125_ properties below does not change what S_125 returns, and setting
        /// S_125 does not split it into them.
        /// </summary>
        public string S_125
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
        public string S_126
        {
            get { return s_126; }
            set { s_126 = value; }
        }

        /// <summary>
        /// A plain pass-through like the others. Nothing in this class sets it automatically when
        /// other fields change, so it stays null until assigned.
        /// </summary>
        public string Fecha_ins
        {
            get { return fecha_ins; }
            set { fecha_ins = value; }
        }

    }
}
