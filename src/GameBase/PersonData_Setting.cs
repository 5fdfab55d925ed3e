/*
 * Loads, changes and saves the sound switches and the last news-close date, kept as JSON in
 * setting.ini beside the login file. Each change updates the shared Setting object in memory and
 * then rewrites the whole file.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace GameBase
{
public partial class PersonData
{

    /// <summary>
    /// 設定檔
    /// </summary>
    public SettingDataJsonObj Setting = new SettingDataJsonObj();

    private string SettingFileName = "setting.ini";

    /// <summary>
    /// 初始化取得設定檔
    /// </summary>
    public void initSetting()
    {
        var allContent = SystemAPI.LoadFileWithTemp(StorePath, SettingFileName, true);//讀設定檔
        if (allContent != null && allContent.Count > 0)
        {
            // The loaded values are copied into the existing Setting object instead of replacing
            // it, so any reference already held to Setting sees the new values.
            SettingDataJsonObj sdata = JsonConvert.DeserializeObject<SettingDataJsonObj>(allContent[0]);
            Setting.IsBGMOn = sdata.IsBGMOn;
            Setting.IsSEOn = sdata.IsSEOn;
            Setting.LastNewsCloseDate = sdata.LastNewsCloseDate;
        }
        else
        {
            // With no saved file, the defaults are restored and written out.
            clearSetting();//初始化設定檔
        }
    }

    /// <summary>
    /// 更改設定檔(同時會寫入記憶體)
    /// </summary>
    public void changeSetting(bool _IsBGMOn, bool _IsSEOn)
    {
        Setting.IsBGMOn = _IsBGMOn;
        Setting.IsSEOn = _IsSEOn;
        WriteSetting();
    }

    /// <summary>
    /// 更改設定檔(同時會寫入記憶體)
    /// </summary>
    public void changeLastNewCloseDate(string _LastNewsCloseDate)
    {
        Setting.LastNewsCloseDate = _LastNewsCloseDate;
        WriteSetting();
    }
    public void WriteSetting()
    {
        SystemAPI.FileWrite(StorePath, SettingFileName, Setting.getJsonString());
    }

    /// <summary>
    /// 清空設定檔(初始化用)
    /// </summary>
    public void clearSetting()
    {
        Setting.clear();
        WriteSetting();
    }
}
}
