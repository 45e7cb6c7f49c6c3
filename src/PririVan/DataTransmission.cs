/*
 * Sends data to a server with WWW requests, identifying the device by a random hash kept in
 * PlayerPrefs. SetHash creates that hash once. IPostRequest and IGetRequest build a form or query
 * with the hash and an os field, show Android's activity indicator while waiting, and then call
 * the shared static SuccessAction or ErrAction. LogToServer ties these together for stage clear
 * reports. On the component side, DataCreate or DataCreateToFrom run as coroutines and post to
 * member_check_url only when transmission is set.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

namespace PririVan
{
    /// <summary>
    /// A name and a value for a POST form. Only string and int values are sent.
    /// </summary>
    public struct PostData
    {
        private string key;
        private object value;
        public PostData(string _key, object _value) { key = _key; value = _value; }
        public string Key { get { return key; } }
        public object Value { get { return value; } }
    }

    public struct GetData
    {
        private string key;
        public string Key { get { return key; } }

        private object value;
        public object Value { get { return value; } }
        public GetData(string _key, object _value) { key = _key; value = _value; }

        public override string ToString()
        {
            // Formats as "&key=value" so that entries can be appended straight after the hash and
            // os parameters of a query string.
            return PublicMethod.StringBuild("&", Key, "=", Value.ToString());
        }
    }

    public class DataTransmission : MonoBehaviour
    {
        public bool transmission;
        public bool auto;

        private string member_check_url = "None";

        public static bool ishash
        {
            get;
            private set;
        }

        /// <summary>
        /// Static and shared by every request, so setting these for one call also affects any other
        /// request that finishes while they are set.
        /// </summary>
        public static Action SuccessAction
        {
            get;
            set;
        }

        public static Action ErrAction
        {
            get;
            set;
        }

        public static void SetHash()
        {
            // ishash ends up true either way: it is true when a hash was already stored, and it is
            // set to true when one is created.
            ishash = PlayerPrefs.HasKey("hash");
            if (!ishash)
            {
                ishash = true;
                // Range with ints excludes the upper bound, so each half is an eight-digit number
                // from 11111111 to 99999998 and the hash is 16 digits.
                var hash = UnityEngine.Random.Range(11111111, 99999999).ToString();
                hash += UnityEngine.Random.Range(11111111, 99999999).ToString();
                PlayerPrefs.SetString("hash", hash);
            }
        }

        public static IEnumerator IPostRequest(string url, bool ostype, params PostData[] postdata)
        {
            WWWForm form = new WWWForm();
            // When no hash is stored, a fixed default is sent instead. LogToServer calls SetHash
            // first, so the default is not used on that path.
            form.AddField("hash", PlayerPrefs.GetString("hash", "000000000000"));
            // ostype false sends os as 1; true sends "android".
            if (!ostype)
            { form.AddField("os", 1); }
            else
            { form.AddField("os", "android"); }
            // Values of any other type are skipped without notice. A null value throws from
            // GetType before the request starts.
            for (int i = 0; i < postdata.Length; i++)
            {
                Type type = postdata[i].Value.GetType();
                if (type == typeof(string))
                {
                    form.AddField(postdata[i].Key, postdata[i].Value.ToString());
                }
                else if (type == typeof(int))
                {
                    form.AddField(postdata[i].Key, (int)postdata[i].Value);
                }
            }

            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
            // Started before the request and stopped after the using block, so it stays visible
            // while the coroutine waits. Exceptions from the callbacks are caught, so
            // StopActivityIndicator is still reached.
            Handheld.StartActivityIndicator();
            Debug.Log(PublicMethod.StringBuild("DataTransmission-->IPostRequest：", url));
            using (WWW www = new WWW(url, form))
            {
                yield return www;
                try
                {
                    if (www.isDone)
                    {
                        Debug.Log("www.text-------->" + www.text);
                        // A finished request with an error text counts as a failure. Otherwise
                        // SuccessAction runs, even if the response body is empty.
                        if (!string.IsNullOrEmpty(www.error))
                        {
                            if (ErrAction != null)
                                ErrAction();
                            Debug.LogWarning(PublicMethod.StringBuild("DataTransmission-->IPostRequest Warning!!!\n", www.error));
                        }
                        else
                        {
                            if (SuccessAction != null)
                                SuccessAction();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError(PublicMethod.StringBuild("DataTransmission-->IPostRequest Err!!!\n", ex));
                }
            }
            Handheld.StopActivityIndicator();
        }

        public static IEnumerator IGetRequest(string url, bool ostype, params GetData[] getdata)
        {
            StringBuilder urlbuilder = new StringBuilder();
            urlbuilder.Append(url);
            // The query starts with hash and os, and each GetData then adds its own "&key=value".
            // Example: hash 1234, ostype true and GetData("s", 5) give
            // url?hash=1234&os=android&s=5.
            urlbuilder.Append(string.Format("?hash={0}", PlayerPrefs.GetString("hash", "000000000000")));
            if (!ostype)
            { urlbuilder.Append(string.Format("&os={0}", 1)); }
            else
            { urlbuilder.Append(string.Format("&os={0}", "android")); }

            for (int i = 0; i < getdata.Length; i++)
            {
                urlbuilder.Append(getdata[i].ToString());
            }
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
            Handheld.StartActivityIndicator();
            string requesturl = urlbuilder.ToString();
            Debug.Log(PublicMethod.StringBuild("DataTransmission-->IGetRequest：", requesturl));
            using (WWW www = new WWW(requesturl))
            {
                yield return www;
                try
                {
                    if (www.isDone)
                    {
                        if (!string.IsNullOrEmpty(www.error))
                        {
                            if (ErrAction != null)
                                ErrAction();
                            Debug.LogWarning(PublicMethod.StringBuild("DataTransmission-->IGetRequest Warning!!!\n", www.error));
                        }
                        else
                        {
                            if (SuccessAction != null)
                                SuccessAction();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError(PublicMethod.StringBuild("DataTransmission-->IGetRequest Err!!!\n", ex));
                }
            }
            Handheld.StopActivityIndicator();
        }

        /// <summary>
        /// This method is not an iterator itself, so SetHash runs at once when it is called. The
        /// returned IPostRequest runs only when the caller starts it as a coroutine.
        /// </summary>
        public static IEnumerator LogToServer(bool ostype, params PostData[] postdata)
        {
            // 初回時、HASH値 作成
            SetHash();
            string log_url = PublicMethod.StringBuild(ServerExamination.BaseURL, "clear_update.php");
            return IPostRequest(log_url, ostype, postdata);
        }

        public static void InstallCheck(bool ostype, params GetData[] getdata)
        {

        }

        private IEnumerator Start()
        {
            if (auto)
            {
                // Started by name, so renaming DataCreate breaks this call without a compile
                // error.
                yield return StartCoroutine("DataCreate");
            }
        }

        public static void PlayerDataTransmission()
        {
        }

        public static void PlayerDataTransmissionToForm()
        {
        }

        private void _PlayerDataTransmission()
        {
            StartCoroutine("DataCreate");
        }

        private void _PlayerDataTransmissionToForm()
        {
            StartCoroutine("DataCreateToFrom");
        }

        public IEnumerator DataCreate()
        {
            StringBuilder data = new StringBuilder();
            data.Append("myHash=");
            data.Append(PlayerPrefs.GetString("hash", "000000000000"));
            data.Append("&os=");
            data.Append("android");
            data.Append("&version=");
            data.Append("102");
            Debug.Log(data.ToString());
            var newdata = data.ToString();
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
            Handheld.StartActivityIndicator();
            // With transmission off, the indicator is only started and stopped, and nothing is
            // sent.
            if (transmission)
            {
                Debug.Log(member_check_url);
                yield return StartCoroutine(Transmission(newdata));
            }
            Handheld.StopActivityIndicator();
            yield return null;
        }

        public IEnumerator DataCreateToFrom()
        {
            WWWForm newform = new WWWForm();
            // Sends the same hash and os as DataCreate, but as separate UTF-8 form fields instead
            // of one text field.
            newform.AddField("myHash", PlayerPrefs.GetString("hash", "000000000000"), Encoding.UTF8);
            newform.AddField("os", "android", Encoding.UTF8);
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
            Handheld.StartActivityIndicator();
            if (transmission)
            {
                Debug.Log(member_check_url);
                yield return StartCoroutine(Transmission(newform));
            }
            Handheld.StopActivityIndicator();
            yield return null;
        }

        private IEnumerator Transmission(string arg_cryptdata)
        {
            Debug.Log("DataTransmission::Transmission");
            WWWForm form = new WWWForm();
            // The whole query text is sent as the single form field "d".
            form.AddField("d", arg_cryptdata);
            using (WWW www = new WWW(member_check_url, form))
            {
                yield return www;
                if (www.isDone && string.IsNullOrEmpty(www.error))
                {
                    Debug.Log("成功 : " + www.text);
                }
                else
                {
                    Debug.LogWarning("エラー : " + www.error);
                }
            }
        }

        private IEnumerator Transmission(WWWForm form)
        {
            Debug.Log("DataTransmission::Transmission");
            using (WWW www = new WWW(member_check_url, form))
            {
                yield return www;
                if (www.isDone && string.IsNullOrEmpty(www.error))
                {
                    Debug.Log("成功 : " + www.text);
                }
                else
                {
                    Debug.LogWarning("エラー : " + www.error);
                }
            }
        }
    }
}
