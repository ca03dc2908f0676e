namespace WallDesign
{
    /// <summary>
    /// Names, log texts and messages of the wall-detail drawing (CSimWallView). The view-name parts
    /// are the suffixes CSimWallViewData filters on (plan "…平法施工图" → drafting "…平法编辑"); the
    /// box parameters are those BoxDetail writes; the others stand for their text by their own name.
    /// </summary>
    public static class Global
    {
        /// <summary>Suffix of a plan view the details are drawn from.</summary>
        public const string CSimWallCsntWall = "平法施工图";
        /// <summary>Suffix that replaces it in the name of the drafting view the details go into.</summary>
        public const string CSimWallCsntKaiK = "平法编辑";
        /// <summary>Name part of the detail boxes (CSimWallViewData.familySymbols[1]).</summary>
        public const string StrRevitCldRoomTag = "构件连接线";
        /// <summary>The box's width and height parameters (BoxDetail.SetBoxDetailPrmtrs).</summary>
        public const string StrViewBoxWidCtrl = "宽度";
        public const string StrViewBoxHigCtrl = "高度";
        public const string StrCldWarnMatlBreakOfSec = "StrCldWarnMatlBreakOfSec";
        public const string StrMsgErrInsertNewAdd = "StrMsgErrInsertNewAdd";
        public const string StrLogOutNoOut = "StrLogOutNoOut";
        public const string StrLogCstWallPreCrctShow = "StrLogCstWallPreCrctShow";
        public const string StrLogCstWallPostCrctShow = "StrLogCstWallPostCrctShow";
        public const string StrLogCstWallPostGrpShow = "StrLogCstWallPostGrpShow";
        public const string StrLogCstWallDtlInvalidBeforDrw = "StrLogCstWallDtlInvalidBeforDrw";
        public const string StrLogCstWallDtlInvalidBeforDrw2 = "StrLogCstWallDtlInvalidBeforDrw2";
        public const string StrLogOutruneCstDetailDwsc = "StrLogOutruneCstDetailDwsc";
    }
}
