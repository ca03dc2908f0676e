namespace CommonBase
{
    /// <summary>
    /// The wall-design language table: the names of the add-in's views, parameters, families and
    /// transactions. Each entry stands for its text by its own name, as the hidden strings do.
    /// </summary>
    public static class CTestMethod
    {
        public const string WallDesignLanguage_2 = nameof(WallDesignLanguage_2);
        public const string WallDesignLanguage_3 = nameof(WallDesignLanguage_3);
        public const string WallDesignLanguage_4 = nameof(WallDesignLanguage_4);
        public const string WallDesignLanguage_5 = nameof(WallDesignLanguage_5);
        public const string WallDesignLanguage_6 = nameof(WallDesignLanguage_6);
        public const string WallDesignLanguage_7 = nameof(WallDesignLanguage_7);
        public const string WallDesignLanguage_8 = nameof(WallDesignLanguage_8);
        public const string WallDesignLanguage_14 = nameof(WallDesignLanguage_14);
        public const string WallDesignLanguage_19 = nameof(WallDesignLanguage_19);
        public const string WallDesignLanguage_25 = nameof(WallDesignLanguage_25);
        public const string WallDesignLanguage_33 = nameof(WallDesignLanguage_33);
        public const string WallDesignLanguage_34 = nameof(WallDesignLanguage_34);
        public const string WallDesignLanguage_35 = nameof(WallDesignLanguage_35);
        public const string WallDesignLanguage_36 = nameof(WallDesignLanguage_36);
        public const string WallDesignLanguage_37 = nameof(WallDesignLanguage_37);
    }
}
