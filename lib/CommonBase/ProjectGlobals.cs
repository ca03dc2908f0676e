namespace CommonBase
{
    /// <summary>The settings every part of the add-in shares.</summary>
    public static class ProjectGlobals
    {
        private static readonly SysPubPara sysPubPara = new SysPubPara();

        public static SysPubPara GetSysPubPara()
        {
            return sysPubPara;
        }
    }

    /// <summary>The shared names of the add-in's parameters.</summary>
    public class SysPubPara
    {
        /// <summary>
        /// The wall or column parameter that holds the calculation results mapped onto it, as
        /// '#'-joined text (for a wall: Nfw#Rcw#Fy#Fyv#Fyw#Rsh%#Rwv%#Uc#UcMax#As#Ash).
        /// </summary>
        public string ProductionTestPlaneRein => "RCD_Vals";
    }
}
