/*
 * Keeps the player's profile fields and maps the persisted ones, through Keys, to OnlineSettings
 * keys, finding each property by reflection from its name. id, sign, wmChannel and umengChannel
 * are not in Keys: only id is loaded and stored, through OnlineSettings.UserID. Load must run
 * before the Change calls, because Change compares against what Load read. Without Load, every
 * non-null value counts as a change.
 */
using System.Collections.Generic;

/// <summary>
/// The profile upload. Load reads the last sent values; a Change call sets its field, so that it is
/// sent, only when the value differs from them; Save stores the fields set as the new sent values.
/// </summary>
public class RequestUserUpdate
{
    /// <summary>
    /// Load and Save look up each property by reflection from these names, so every key must match
    /// a property name exactly.
    /// </summary>
    private static readonly Dictionary<string, string> Keys = new Dictionary<string, string>
    {
        { "name", OnlineSettings.KEY_USERNAME }, { "icon", OnlineSettings.KEY_USERICON },
        { "coinCount", OnlineSettings.KEY_COINCOUNT }, { "n2oCount", OnlineSettings.KEY_N2OCOUNT },
        { "examPassCount", OnlineSettings.KEY_EXAMPASSCOUNT }, { "imei", OnlineSettings.KEY_IMEI },
        { "imsi", OnlineSettings.KEY_IMSI }, { "skillPoint", OnlineSettings.KEY_SKILLPOINT },
        { "starCount", OnlineSettings.KEY_STARCOUNT }, { "smsPay", OnlineSettings.KEY_SMSPAY },
        { "thirdPay", OnlineSettings.KEY_THIRDPAY }, { "carIds", OnlineSettings.KEY_CARIDS },
        { "paintIds", OnlineSettings.KEY_PAINTIDS }, { "mac", OnlineSettings.KEY_MAC },
        { "gsm", OnlineSettings.KEY_GSM }, { "version", OnlineSettings.KEY_VER },
        { "wealth", OnlineSettings.KEY_WEALTH }
    };

    /// <summary>
    /// Values read by Load, keyed by property name. Save does not refresh it, so later Change calls
    /// still compare against the last Load.
    /// </summary>
    private readonly Dictionary<string, object> saved = new Dictionary<string, object>();

    public int? id { get; set; }
    public string sign { get; set; }
    public string wmChannel { get; set; }
    public string umengChannel { get; set; }
    public string name { get; set; }
    public int? icon { get; set; }
    public int? coinCount { get; set; }
    public int? n2oCount { get; set; }
    public int? examPassCount { get; set; }
    public string imei { get; set; }
    public string imsi { get; set; }
    public int? skillPoint { get; set; }
    public int? starCount { get; set; }
    public int? smsPay { get; set; }
    public int? thirdPay { get; set; }
    public string carIds { get; set; }
    public string paintIds { get; set; }
    public string mac { get; set; }
    public string gsm { get; set; }
    public int? version { get; set; }
    public int? wealth { get; set; }

    public void Load()
    {
        id = OnlineSettings.UserID;
        foreach (KeyValuePair<string, string> k in Keys)
        {
            // The property's declared type picks the reader: string properties read a string, all
            // others an int.
            bool text = GetType().GetProperty(k.Key).PropertyType == typeof(string);
            // Ints are boxed into the object map; Change compares with Equals, so a loaded 5
            // equals a new 5 passed in.
            saved[k.Key] = text ? OnlineSettings.GetStringProperty(k.Value) : (object)OnlineSettings.GetIntProperty(k.Value);
        }
    }

    public void Save()
    {
        OnlineSettings.UserID = id;
        foreach (KeyValuePair<string, string> k in Keys)
        {
            // Every property in Keys is written back, not only those that Change set; the branch
            // picks the setter from the value's runtime type.
            object value = GetType().GetProperty(k.Key).GetValue(this);
            if (value is string)
            {
                OnlineSettings.SetStringProperty(k.Value, (string)value);
            }
            else
            {
                OnlineSettings.SetIntProperty(k.Value, (int?)value);
            }
        }
    }

    /// <summary>
    /// Sets the property and returns true only for a non-null value that differs from the loaded
    /// one. With 100 coins loaded, ChangeCoinCount(100) returns false and leaves coinCount
    /// unchanged, while 120 sets it and returns true. A field missing from saved gives old null, so
    /// any non-null value counts as changed.
    /// </summary>
    private bool Change(string field, object value)
    {
        object old;
        saved.TryGetValue(field, out old);
        if (value == null || Equals(old, value))
        {
            return false;
        }
        // The boxed int passed in fits the int? property, and a string fits a string one.
        GetType().GetProperty(field).SetValue(this, value);
        return true;
    }

    /// <summary>
    /// id bypasses Change: it is always set, even to null, whether or not it differs.
    /// </summary>
    public void ChangeUserID(int? id)
    {
        this.id = id;
    }

    public bool ChangeName(string value)
    {
        return Change(nameof(name), value);
    }

    public bool ChangeIcon(int value)
    {
        return Change(nameof(icon), value);
    }

    public bool ChangeCoinCount(int value)
    {
        return Change(nameof(coinCount), value);
    }

    public bool ChangeN2OCount(int value)
    {
        return Change(nameof(n2oCount), value);
    }

    public bool ChangeExamPassCount(int value)
    {
        return Change(nameof(examPassCount), value);
    }

    public bool ChangeIMEI(string value)
    {
        return Change(nameof(imei), value);
    }

    public bool ChangeIMSI(string value)
    {
        return Change(nameof(imsi), value);
    }

    public bool ChangeSkillPoint(int value)
    {
        return Change(nameof(skillPoint), value);
    }

    public bool ChangeStarCount(int value)
    {
        return Change(nameof(starCount), value);
    }

    public bool ChangeSMSPay(int value)
    {
        return Change(nameof(smsPay), value);
    }

    public bool ChangeThirdPay(int value)
    {
        return Change(nameof(thirdPay), value);
    }

    /// <summary>
    /// GIDs become one comma-joined string, {3, 7} giving "3,7", compared as text with the loaded
    /// value. The same GIDs in another order therefore count as a change, and a null array changes
    /// nothing.
    /// </summary>
    public bool ChangeCarIDs(int[] gids)
    {
        return Change(nameof(carIds), gids == null ? null : string.Join(",", gids));
    }

    public bool ChangePaintIDs(int[] gids)
    {
        return Change(nameof(paintIds), gids == null ? null : string.Join(",", gids));
    }

    public bool ChangeMac(string value)
    {
        return Change(nameof(mac), value);
    }

    public bool ChangeGsm(string value)
    {
        return Change(nameof(gsm), value);
    }

    public bool ChangeVersion(int value)
    {
        return Change(nameof(version), value);
    }

    public bool ChangeWealth(int value)
    {
        return Change(nameof(wealth), value);
    }
}
