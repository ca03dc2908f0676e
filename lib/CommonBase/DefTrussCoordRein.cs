namespace CommonBase
{
    /// <summary>Parameter names of the similar-F wall layout families. No file shows their values: each is its own name.</summary>
    public static class DefTrussCoordRein
    {
        public const string BottomRebarLength = "BottomRebarLength";
        public const string ChangLangSideCount = "ChangLangSideCount";
        public const string DXJSpace = "DXJSpace";
        public const string HMainZhiJiaoDia = "HMainZhiJiaoDia";
        public const string HorizontalConstructionDist = "HorizontalConstructionDist";
        public const string HorizontalConstructionLongitudinal = "HorizontalConstructionLongitudinal";
        public const string HorizontalConstructionSHLongSideDia = "HorizontalConstructionSHLongSideDia";
        public const string HorizontalConstructionSHLongSideQty = "HorizontalConstructionSHLongSideQty";
        public const string LLLongSideDia = "LLLongSideDia";
        public const string LLLongSideQty = "LLLongSideQty";
        public const string LeftRebarLength = "LeftRebarLength";
        public const string LeftUpRebarLength = "LeftUpRebarLength";
        public const string LengthtOfMainRebarisGreaterthanFLengthofUppern = "LengthtOfMainRebarisGreaterthanFLengthofUppern";
        public const string MainDingDia = "MainDingDia";
        public const string MainRebarSpace = "MainRebarSpace";
        public const string MainRebarZhiJiaoB = "MainRebarZhiJiaoB";
        public const string MainRebarZhiJiaoC = "MainRebarZhiJiaoC";
        public const string MainRebarZhiJiaoH = "MainRebarZhiJiaoH";
        public const string MainRebarisGreaterthanLongisD = "MainRebarisGreaterthanLongisD";
        public const string MainRebarisGreaterthanShortisD = "MainRebarisGreaterthanShortisD";
        public const string MainYuDia = "MainYuDia";
        public const string MainZhiJiaoDia = "MainZhiJiaoDia";
        public const string MidRebarLength = "MidRebarLength";
        public const string RightRebarLength = "RightRebarLength";
        public const string RightUpRebarLength = "RightUpRebarLength";
        public const string Stir_DianJu_Length = "Stir_DianJu_Length";
        public const string Stir_DianJu_LengthTransverse = "Stir_DianJu_LengthTransverse";
        public const string Stir_HoriCount = "Stir_HoriCount";
        public const string Stir_HoriDia = "Stir_HoriDia";
        public const string Stir_HoriDiaTransverse = "Stir_HoriDiaTransverse";
        public const string Stir_TransverseDia = "Stir_TransverseDia";
        public const string TransverseSize = "TransverseSize";
        public const string WallShortFromdSpace = "WallShortFromdSpace";
        public const string WallZZJFromdSpace = "WallZZJFromdSpace";
        public const string ZJSpace = "ZJSpace";
    }
}
