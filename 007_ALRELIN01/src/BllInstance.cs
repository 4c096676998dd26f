/*
 * Holds one shared business-layer object per area in static fields, so every caller that reads a
 * property gets the same instance. Readable properties build their object on first read and keep
 * it, and every property also has a setter that swaps in another instance.
 */
namespace ALRELIN._0._1
{
    public class BllInstance
    {
        static SystemBll systembll;
        public static SystemBll Systembll
        {
            get
            {
                if (systembll == null) systembll = new SystemBll();
                return systembll;
            }
            set { systembll = value; }
        }
        static ProjectBll projectbll;
        public static ProjectBll Projectbll
        {
            get
            {
                if (projectbll == null) projectbll = new ProjectBll();
                return projectbll;
            }
            set { projectbll = value; }
        }
        static TextureBll texturebll;

        /// <summary>
        /// The getter creates the instance lazily: the first read builds a TextureBll, and later
        /// reads return that same object until a setter replaces it.
        /// </summary>
        public static TextureBll Texturebll
        {
            get
            {
                if (texturebll == null) texturebll = new TextureBll();
                return texturebll;
            }
            // Assigning null here makes the next read build a fresh instance instead of returning
            // null.
            set { texturebll = value; }
        }

        static SpecificationsBll specificationsbll;
        public static SpecificationsBll Specificationsbll
        {
            get
            {
                if (specificationsbll == null) specificationsbll = new SpecificationsBll();
                return specificationsbll;
            }
            set { specificationsbll = value; }
        }
        static ConfigBll configbll;

        /// <summary>
        /// Same lazy pattern. A ConfigBll built here creates its own ConfigDal, so replacing this
        /// instance also replaces the data-access object behind Save.
        /// </summary>
        public static ConfigBll Configbll
        {
            get
            {
                if (configbll == null) configbll = new ConfigBll();
                return configbll;
            }
            set { configbll = value; }
        }
        static DivisionFloorBll divisionfloorbll;
        public static DivisionFloorBll Divisionfloorbll
        {
            get
            {
                if (divisionfloorbll == null) divisionfloorbll = new DivisionFloorBll();
                return divisionfloorbll;
            }
            set { divisionfloorbll = value; }
        }
        static FileInfoBll fileinfobll;
        public static FileInfoBll Fileinfobll
        {
            get
            {
                if (fileinfobll == null) fileinfobll = new FileInfoBll();
                return fileinfobll;
            }
            set { fileinfobll = value; }
        }
        static SettingBll settingbll;

        /// <summary>
        /// Each new SettingBll creates its own SettingDal in its constructor, so the getter builds
        /// it only once and then shares it.
        /// </summary>
        public static SettingBll Settingbll
        {
            get
            {
                if (settingbll == null) settingbll = new SettingBll();
                return settingbll;
            }
            set { settingbll = value; }
        }

        static LampsBll lampsbll;
        public static LampsBll Lampsbll
        {
            get
            {
                if (lampsbll == null) lampsbll = new LampsBll();
                return lampsbll;
            }
            set { lampsbll = value; }
        }
        static ElectricalBasicBll electricalbasicbll;
        public static ElectricalBasicBll Electricalbasicbll
        {
            get
            {
                if (electricalbasicbll == null) electricalbasicbll = new ElectricalBasicBll();
                return electricalbasicbll;
            }
            set { electricalbasicbll = value; }
        }
        static ElectricalBll electricalbll;
        public static ElectricalBll Electricalbll
        {
            get
            {
                if (electricalbll == null) electricalbll = new ElectricalBll();
                return electricalbll;
            }
            set { electricalbll = value; }
        }
        static WeakCurrentBasicBll weakcurrentbasicbll;
        public static WeakCurrentBasicBll Weakcurrentbasicbll
        {
            get
            {
                if (weakcurrentbasicbll == null) weakcurrentbasicbll = new WeakCurrentBasicBll();
                return weakcurrentbasicbll;
            }
            set { weakcurrentbasicbll = value; }
        }
        static WeakCurrentBll weakcurrentbll;
        public static WeakCurrentBll Weakcurrentbll
        {
            get
            {
                if (weakcurrentbll == null) weakcurrentbll = new WeakCurrentBll();
                return weakcurrentbll;
            }
            set { weakcurrentbll = value; }
        }
        static WaterBll waterbll;
        /// <summary>
        /// Water and summary objects follow the same create-on-first-read rule, so setting one
        /// before any read means the default is never built.
        /// </summary>
        public static WaterBll Waterbll
        {
            get
            {
                if (waterbll == null) waterbll = new WaterBll();
                return waterbll;
            }
            set { waterbll = value; }
        }
        static SummaryBll summarybll;
        public static SummaryBll Summarybll
        {
            get
            {
                if (summarybll == null) summarybll = new SummaryBll();
                return summarybll;
            }
            set { summarybll = value; }
        }
        static DictionaryBll dictionarybll;

        public static DictionaryBll Dictionarybll
        {
            get
            {
                if (dictionarybll == null) dictionarybll = new DictionaryBll();
                return dictionarybll;
            }
            set { dictionarybll = value; }
        }
    }
}
