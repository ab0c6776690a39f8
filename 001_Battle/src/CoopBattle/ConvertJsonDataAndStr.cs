/*
 * Gives classes a JSON round trip through LitJson. Subclasses supply GetJsonData and SetJsonData,
 * and the base class turns these into string conversion and generic factory methods.
 * ConvertJsonMapClassData wraps an instance's JSON string together with its runtime type name in a
 * JsonMapClassData, which itself serializes as an object with two string fields.
 */
using System;
using LitJson;

namespace CoopBattle
{
    /// <summary>
    /// JSONと文字列を交換できるようになります。
    /// </summary>
    public abstract class ConvertJsonDataAndStrBase
    {
        /// <summary>
        /// Jsonデータを取得します。
        /// </summary>
        public abstract JsonData GetJsonData();

        /// <summary>
        /// Jsonデータを設定します。
        /// </summary>
        public abstract void SetJsonData(JsonData value);

        /// <summary>
        /// Jsonデータからインスタンスを作成します。
        /// </summary>
        public static T CreateFromJsonData<T>(JsonData jd) where T : ConvertJsonDataAndStrBase, new()
        {
            // The new() constraint lets the factory create an empty instance and then fill it
            // through the subclass's own SetJsonData.
            T ret = new T();
            ret.SetJsonData(jd);
            return ret;
        }

        /// <summary>
        /// JSON文字列からインスタンスを作成します。
        /// </summary>
        public static T CreateFromJsonStr<T>(string str) where T : ConvertJsonDataAndStrBase, new()
        {
            T ret = new T();
            // The string is parsed by JsonMapper.ToObject inside SetJsonStr and only then handed
            // to SetJsonData, so this factory shares all of SetJsonData's rules.
            ret.SetJsonStr(str);
            return ret;
        }

        /// <summary>
        /// JSONデータ形式の文字列を取得します。
        /// </summary>
        public string GetJsonStr()
        {
            JsonData jd = GetJsonData();
            return JsonMapper.ToJson(jd);
        }

        /// <summary>
        /// ＪＳＯＮデータ形式の文字列を設定します。
        /// </summary>
        /// <param name="str">String.</param>
        public void SetJsonStr(string str)
        {
            JsonData jd = JsonMapper.ToObject(str);
            SetJsonData(jd);
        }
    }

    /// <summary>
    /// JSON対応クラスの所属クラス名とインスタンスを保持するためのクラスです。
    /// </summary>
    public abstract class ConvertJsonMapClassDataBase : ConvertJsonDataAndStrBase
    {
        /// <summary>
        /// JSONデータを作成して取得します。
        /// </summary>
        public abstract override JsonData GetJsonData();

        /// <summary>
        /// JSONデータをから生成して設定します。
        /// </summary>
        public abstract override void SetJsonData(JsonData value);

        /// <summary>
        /// JSONデータから作成して取得します。
        /// </summary>
        /// <returns>The json map class data.</returns>
        public JsonMapClassData ConvertJsonMapClassData()
        {
            string str = this.GetJsonStr();
            // GetType is not virtual, so base.GetType() still returns the runtime subclass;
            // ToString gives its namespace-qualified name, such as CoopBattle.X for a subclass X.
            string typename = base.GetType().ToString();
            return new JsonMapClassData(str, typename);
        }
    }

    /// <summary>
    /// JSON対応クラスと情報を保持するクラスです。
    /// </summary>
    public class JsonMapClassData : ConvertJsonDataAndStrBase
    {
        public string cmdDataJsonStr;
        public string jsonMapClassName;

        public JsonMapClassData(string jsStr, string mName)
        {
            this.cmdDataJsonStr = jsStr;
            this.jsonMapClassName = mName;
        }

        /// <summary>
        /// Needed so that JsonMapClassData satisfies the new() constraint of CreateFromJsonData and
        /// CreateFromJsonStr.
        /// </summary>
        public JsonMapClassData()
        {
        }

        public override JsonData GetJsonData()
        {
            JsonData jd = new JsonData();
            // The wrapped JSON is stored as a plain string value, so GetJsonStr emits it escaped
            // inside the outer object under the keys jsStr and mName.
            jd["jsStr"] = this.cmdDataJsonStr;
            jd["mName"] = this.jsonMapClassName;
            return jd;
        }

        public override void SetJsonData(JsonData jd)
        {
            // Reads back the same two keys that GetJsonData writes, casting each value to string.
            this.cmdDataJsonStr = (string)jd ["jsStr"];
            this.jsonMapClassName = (string)jd ["mName"];
        }
    }
}
