namespace ServerPlus
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int Button1 = 2131034112;
            public const int Button2 = 2131034113;
            public const int Button3 = 2131034114;
            public const int Button4 = 2131034115;
            public const int TimeEin = 2131034116;
            public const int cmd = 2131034117;
            public const int editpinpass = 2131034118;
        }

        public partial class Integer
        {
            public const int physicpix = 2130968576;
        }

        public partial class Layout
        {
            public const int alertdialogactivity = 2130903040;
            public const int examconfiguration = 2130903041;
        }
    }
}
