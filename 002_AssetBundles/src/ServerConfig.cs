/// <summary>
/// Picks the network endpoints and name strings for the running build from the server type and
/// language type that VersionInit.Instance.versionVo reports. InitData copies one group of config,
/// download, world host, world port, auth and payment values into the public static fields. Those
/// fields are null or zero until InitData has run, and they keep their values until it runs again.
/// The two properties and GetLanguageStr read the version object on every call instead of using the
/// fields, so they follow a changed server or language type at once while the fields do not.
/// VersionInit.Instance and its versionVo must be set before any member here is used.
/// </summary>
public class ServerConfig
{
    /// <summary>
    /// Sets all six static fields from the one switch arm that matches serverType. There is no
    /// default arm, so an unlisted server type leaves every field as it was: null or zero on a
    /// first call, or the previous type's values on a later call.
    /// </summary>
    public static void InitData()
    {
        // The type is read once, so one call always writes a group of values taken from a single
        // server type.
        VersionEnum.ServerType serverType = VersionInit.Instance.versionVo.serverType;
        // Only serverType drives this switch; languageType has no effect here and is used only by
        // GetLanguageStr.
        switch (serverType)
        {
            // Every arm writes the same six fields. A new server type needs an arm that sets all
            // of them, or any field it skips keeps whatever value an earlier call left.
            case VersionEnum.ServerType.hans_valbelio:
                ServerConfig.REQUEST_CONFIT = "http://game-cn.example/defend2/cdn/GetConfig.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://game-cn.example/defend2/cdn/GG.php";
                ServerConfig.WORLD_IP = "game-cn.example";
                ServerConfig.authURL = "http://game-cn.example/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://game-cn.example/defend2/payment/GenOrder.php";
                ServerConfig.WORLD_PORT = 7006;
                break;
            case VersionEnum.ServerType.hant:
                ServerConfig.REQUEST_CONFIT = "http://game-cn.example/defend2/cdn/GetConfig.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://203.0.113.10/defend2/cdn/GG.php";
                ServerConfig.WORLD_IP = "world-tw.example";
                ServerConfig.WORLD_PORT = 7006;
                ServerConfig.authURL = "http://203.0.113.10/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://203.0.113.10/defend2/payment/GenOrder.php";
                break;
            // hans_New and hans_bt3 write identical values, including world port 8001, so both
            // types reach the same endpoints.
            case VersionEnum.ServerType.hans_New:
                ServerConfig.REQUEST_CONFIT = "http://game-cn.example/defend2a/cdn/GetConfig.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://game-cn.example/defend2a/cdn/GG.php";
                ServerConfig.WORLD_IP = "game-cn.example";
                ServerConfig.WORLD_PORT = 8001;
                ServerConfig.authURL = "http://game-cn.example/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://game-cn.example/defend2a/payment/GenOrder.php";
                break;
            case VersionEnum.ServerType.hans_bt3:
                ServerConfig.REQUEST_CONFIT = "http://game-cn.example/defend2a/cdn/GetConfig.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://game-cn.example/defend2a/cdn/GG.php";
                ServerConfig.WORLD_IP = "game-cn.example";
                ServerConfig.WORLD_PORT = 8001;
                ServerConfig.authURL = "http://game-cn.example/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://game-cn.example/defend2a/payment/GenOrder.php";
                break;
            // hant_new writes the same values as hant except the world port, which is 7040 here
            // against 7006 there.
            case VersionEnum.ServerType.hant_new:
                ServerConfig.REQUEST_CONFIT = "http://game-cn.example/defend2/cdn/GetConfig.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://203.0.113.10/defend2/cdn/GG.php";
                ServerConfig.WORLD_IP = "world-tw.example";
                ServerConfig.WORLD_PORT = 7040;
                ServerConfig.authURL = "http://203.0.113.10/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://203.0.113.10/defend2/payment/GenOrder.php";
                break;
            case VersionEnum.ServerType.kor:
                ServerConfig.REQUEST_CONFIT = "http://game-cn.example/defend2/cdn/GetConfig.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://203.0.113.20/defend2/cdn/GG.php";
                ServerConfig.WORLD_IP = "203.0.113.20";
                ServerConfig.WORLD_PORT = 7006;
                ServerConfig.authURL = "http://203.0.113.20/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://203.0.113.20/defend2/payment/GenOrder.php";
                break;
            // Each arm in this group takes all five URLs and the world host from a single host.
            // The arms differ from one another only in that host and in the world port.
            case VersionEnum.ServerType.en:
                ServerConfig.REQUEST_CONFIT = "http://game-en.example/defend2/cdn/GG.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://game-en.example/defend2/cdn/GG.php";
                ServerConfig.WORLD_IP = "game-en.example";
                ServerConfig.WORLD_PORT = 7006;
                ServerConfig.authURL = "http://game-en.example/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://game-en.example/defend2/payment/GenOrder.php";
                break;
            case VersionEnum.ServerType.en_europe:
                ServerConfig.REQUEST_CONFIT = "http://203.0.113.30/defend2/cdn/GG.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://203.0.113.30/defend2/cdn/GG.php";
                ServerConfig.WORLD_IP = "203.0.113.30";
                ServerConfig.WORLD_PORT = 7001;
                ServerConfig.authURL = "http://203.0.113.30/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://203.0.113.30/defend2/payment/GenOrder.php";
                break;
            case VersionEnum.ServerType.en_oumei:
                ServerConfig.REQUEST_CONFIT = "http://game-na.example/defend2/cdn/GG.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://game-na.example/defend2/cdn/GG.php";
                ServerConfig.WORLD_IP = "game-na.example";
                ServerConfig.WORLD_PORT = 7003;
                ServerConfig.authURL = "http://game-na.example/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://game-na.example/defend2/payment/GenOrder.php";
                break;
            case VersionEnum.ServerType.en_yatai:
                ServerConfig.REQUEST_CONFIT = "http://game-ap.example/defend2/cdn/GG.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://game-ap.example/defend2/cdn/GG.php";
                ServerConfig.WORLD_IP = "game-ap.example";
                ServerConfig.WORLD_PORT = 7006;
                ServerConfig.authURL = "http://game-ap.example/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://game-ap.example/defend2/payment/GenOrder.php";
                break;
            case VersionEnum.ServerType.en_yiling:
                ServerConfig.REQUEST_CONFIT = "http://game-eu.example/defend2/cdn/GG.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://game-eu.example/defend2/cdn/GG.php";
                ServerConfig.WORLD_IP = "game-eu.example";
                ServerConfig.WORLD_PORT = 7006;
                ServerConfig.authURL = "http://game-eu.example/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://game-eu.example/defend2/payment/GenOrder.php";
                break;
            // cat and catHant use the same config request as hans_New. Their download, auth and
            // payment endpoints come from each type's own host.
            case VersionEnum.ServerType.cat:
                ServerConfig.REQUEST_CONFIT = "http://game-cn.example/defend2a/cdn/GetConfig.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://203.0.113.40/defend2_cat/cdn/GG.php";
                ServerConfig.WORLD_IP = "203.0.113.40";
                ServerConfig.WORLD_PORT = 7301;
                ServerConfig.authURL = "http://203.0.113.40/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://203.0.113.40/defend2_cat/payment/GenOrder.php";
                break;
            case VersionEnum.ServerType.catHant:
                ServerConfig.REQUEST_CONFIT = "http://game-cn.example/defend2a/cdn/GetConfig.php";
                ServerConfig.REQUEST_DOWNLOAD_URL = "http://game-tw.example/defend2_cat/cdn/GG.php";
                ServerConfig.WORLD_IP = "game-tw.example";
                ServerConfig.WORLD_PORT = 7001;
                ServerConfig.authURL = "http://game-tw.example/auth/amfphp/Services/Star.php";
                ServerConfig.payURL = "http://game-tw.example/defend2_cat/payment/GenOrder.php";
                break;
        }
    }

    /// <summary>
    /// Chooses the agreement link from serverType alone and never from the fields InitData sets.
    /// The five en types get one address, and every other type gets the other, including
    /// hans_valbelio, hant and kor from the first test.
    /// </summary>
    public static string URL_DECLARE
    {
        get
        {
            VersionEnum.ServerType serverType = VersionInit.Instance.versionVo.serverType;
            if (serverType == VersionEnum.ServerType.hans_valbelio || serverType == VersionEnum.ServerType.hant || serverType == VersionEnum.ServerType.kor)
            {
                return "http://www.publisher.example/agreement.html";
            }
            // This switch is reached only by types that the first test did not match. Any of these
            // that are not in the en group drop through to the final return.
            switch (serverType)
            {
                case VersionEnum.ServerType.en:
                case VersionEnum.ServerType.en_oumei:
                case VersionEnum.ServerType.en_yatai:
                case VersionEnum.ServerType.en_yiling:
                case VersionEnum.ServerType.en_europe:
                    return "https://www.publisher-en.example/useragreement";
            }
            // For example, cat matches neither the first test nor the switch, so it ends here and
            // gets the same address as hant.
            return "http://www.publisher.example/agreement.html";
        }
    }

    /// <summary>
    /// Names the auth API with the same grouping. The five en types return ENUser, and all other
    /// types return User2.
    /// </summary>
    public static string AUTHAPI_NAME
    {
        get
        {
            VersionEnum.ServerType serverType = VersionInit.Instance.versionVo.serverType;
            if (serverType == VersionEnum.ServerType.hant || serverType == VersionEnum.ServerType.hans_valbelio)
            {
                return "User2";
            }
            // For example, kor is in neither the first test nor this switch, so it reaches the
            // final return and gets User2, like hant.
            switch (serverType)
            {
                case VersionEnum.ServerType.en:
                case VersionEnum.ServerType.en_oumei:
                case VersionEnum.ServerType.en_yatai:
                case VersionEnum.ServerType.en_yiling:
                case VersionEnum.ServerType.en_europe:
                    return "ENUser";
            }
            return "User2";
        }
    }

    /// <summary>
    /// Maps the build's language type to a suffix beginning with _lang_, such as ja giving
    /// _lang_jp. result starts as string.Empty and no arm sets it for an unlisted language type, so
    /// such a type returns an empty string.
    /// </summary>
    public static string GetLanguageStr()
    {
        string result = string.Empty;
        switch (VersionInit.Instance.versionVo.languageType)
        {
            case VersionEnum.LanguageType.zh_CN:
                result = "_lang_hans";
                break;
            case VersionEnum.LanguageType.zh_TW:
                result = "_lang_hant";
                break;
            case VersionEnum.LanguageType.en:
                result = "_lang_en";
                break;
            case VersionEnum.LanguageType.ko:
                result = "_lang_kr";
                break;
			case VersionEnum.LanguageType.ja:
				result = "_lang_jp";
				break;	
        }
        return result;
    }

    /// <summary>
    /// Config request endpoint. It stays null until InitData has matched a server type.
    /// </summary>
    public static string REQUEST_CONFIT;

    /// <summary>
    /// Download endpoint, written in the same arm as the config request.
    /// </summary>
    public static string REQUEST_DOWNLOAD_URL;

    /// <summary>
    /// World host name or address. It is used with WORLD_PORT, and both always come from the same
    /// InitData arm.
    /// </summary>
    public static string WORLD_IP;

    /// <summary>
    /// Zero until InitData matches a type. The arms set values from 7001 to 8001, for example 7040
    /// for hant_new.
    /// </summary>
    public static int WORLD_PORT;

    /// <summary>
    /// Auth service endpoint. It stays null until InitData has matched a server type.
    /// </summary>
    public static string authURL;

    /// <summary>
    /// Payment order endpoint. It stays null until InitData has matched a server type.
    /// </summary>
    public static string payURL;
}
