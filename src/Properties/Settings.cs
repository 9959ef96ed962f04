using System.Configuration;

namespace SchoolTimeTable.Properties
{
    /// <summary>
    /// The school's name and default timings; a new grade starts from them. Kept in the user's
    /// configuration by Save and in SchoolData by DataTunnel.insertSchoolData.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        [UserScopedSetting, DefaultSettingValue("School")]
        public string SchoolName
        {
            get { return (string)this["SchoolName"]; }
            set { this["SchoolName"] = value; }
        }

        // Period length after the interval.
        [UserScopedSetting, DefaultSettingValue("40")]
        public int PLenAI
        {
            get { return (int)this["PLenAI"]; }
            set { this["PLenAI"] = value; }
        }

        // Number of periods after the interval.
        [UserScopedSetting, DefaultSettingValue("4")]
        public int NumPrdAI
        {
            get { return (int)this["NumPrdAI"]; }
            set { this["NumPrdAI"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("7")]
        public int SHour
        {
            get { return (int)this["SHour"]; }
            set { this["SHour"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("30")]
        public int SMin
        {
            get { return (int)this["SMin"]; }
            set { this["SMin"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("13")]
        public int EHour
        {
            get { return (int)this["EHour"]; }
            set { this["EHour"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("30")]
        public int EMin
        {
            get { return (int)this["EMin"]; }
            set { this["EMin"] = value; }
        }

        // Interval length.
        [UserScopedSetting, DefaultSettingValue("20")]
        public int ILen
        {
            get { return (int)this["ILen"]; }
            set { this["ILen"] = value; }
        }

        // Number of periods before the interval.
        [UserScopedSetting, DefaultSettingValue("4")]
        public int NumPrdBI
        {
            get { return (int)this["NumPrdBI"]; }
            set { this["NumPrdBI"] = value; }
        }

        // Period length before the interval.
        [UserScopedSetting, DefaultSettingValue("40")]
        public int PLenBI
        {
            get { return (int)this["PLenBI"]; }
            set { this["PLenBI"] = value; }
        }
    }
}
