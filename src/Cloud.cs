/*
 * Keeps a set of game values in one save slot of the platform's game services and merges them with
 * the copy held online. BuildDatas gathers every configured value into datas under a typed key,
 * and Start then registers a change callback on each value that marks the slot dirty. LateUpdate
 * sends the slot once changes have been quiet for ten seconds, and it polls sign-in so that a new
 * sign-in loads slot 0. Loaded or conflicting bytes go through the private data setter, which
 * splits them into key/content records and lets each known value merge its cloud copy by its own
 * rule.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class Cloud : MonoBehaviour {

    /// <summary>
    /// Each list holds one kind of synced value. BuildDatas prefixes every key with the kind's
    /// name, so the same mb and field can appear in two lists without their keys clashing.
    /// </summary>
    public List< PlayerPreferenceBoolData > preferencesBool;
    public List< PlayerPreferenceIntData > preferencesInt;
    public List< PlayerPreferenceTransactionData > preferencesTransactions;
    public List< PlayerPreferenceDateTimeData > preferencesDateTime;
    public List<PlayerPreferenceArrayInt> preferenceArrayInt;
    public List<PlayerPreferenceArrayBool> preferenceArrayBool;
    public List<PlayerPreferenceArray2DInt> preferenceArray2DInt;
    public List<PlayerPreferenceArray2DBool> preferenceArray2DBool;
    public List<DataBehaviour> dataBehaviour;
    public List<DataProvider> dataProviders;
    public DataVersion version;

    /// <summary>
    /// Key of the version record. The parser looks it up by this exact string before merging
    /// anything else.
    /// </summary>
    [HideInInspector]
    public static string const_version = "Version";// pour etre safe sur le nom !

    /// <summary>
    /// Filled only by BuildDatas. The size count, the serializer and the parser all walk this
    /// dictionary, so it must be built before any of them runs.
    /// </summary>
    public Dictionary<string, Data> datas; 

    /// <summary>
    /// Rebuilds the dictionary from scratch. Dictionary.Add throws ArgumentException on a repeated
    /// key, so two DataBehaviours on game objects with the same name, or two entries with the same
    /// mb name and field in one list, stop the build.
    /// </summary>
    public void BuildDatas()
    {
        datas = new Dictionary<string, Data>();
        datas.Add(const_version, version);
        foreach (DataBehaviour db in dataBehaviour)
        {
            // DataBehaviour keys use only the game object name, not a field.
            datas.Add("DataBehaviour/" + db.gameObject.name, db);
        }
        foreach (DataProvider d in dataProviders)
        {
            datas.Add("DataProvider/" + d.mb.name + "/" + d.field, d.f);
        }
        foreach (PlayerPreferenceBoolData prefdata in preferencesBool)
        {
            datas.Add("PlayerPreferenceBoolData/" + prefdata.pref.mb.name + "/" + prefdata.pref.field, prefdata);
        }
        foreach (PlayerPreferenceIntData prefdata in preferencesInt)
        {
            datas.Add("PlayerPreferenceIntData/" + prefdata.pref.mb.name + "/" + prefdata.pref.field, prefdata);
        }
        foreach (PlayerPreferenceTransactionData prefdata in preferencesTransactions)
        {
            datas.Add("PlayerPreferenceTransactionData/" + prefdata.pref.mb.name + "/" + prefdata.pref.field, prefdata);
        }
        foreach (PlayerPreferenceDateTimeData prefdata in preferencesDateTime)
        {
            datas.Add("PlayerPreferenceDateTimeData/" + prefdata.pref.mb.name + "/" + prefdata.pref.field, prefdata);
        }
        foreach (PlayerPreferenceArrayInt prefdata in preferenceArrayInt)
        {
            datas.Add("PlayerPreferenceArrayInt/" + prefdata.pref.mb.name + "/" + prefdata.pref.field, prefdata);
        }
        foreach (PlayerPreferenceArrayBool prefdata in preferenceArrayBool)
        {
            datas.Add("PlayerPreferenceArrayBool/" + prefdata.pref.mb.name + "/" + prefdata.pref.field, prefdata);
        }
        foreach (PlayerPreferenceArray2DInt prefdata in preferenceArray2DInt)
        {
            datas.Add("PlayerPreferenceArray2DInt/" + prefdata.pref.mb.name + "/" + prefdata.pref.field, prefdata);
        }
        foreach (PlayerPreferenceArray2DBool prefdata in preferenceArray2DBool)
        {
            datas.Add("PlayerPreferenceArray2DBool/" + prefdata.pref.mb.name + "/" + prefdata.pref.field, prefdata);
        }
    }





    #region Singleton

    static Cloud instance;
    /// <summary>
    /// Lazily finds the first Cloud in the loaded scenes and caches it. It returns null if there is
    /// none.
    /// </summary>
    public static Cloud I
    {
        get
        {
            if (instance == null)
            {
                // Verifie d'abord qu'il n'existe pas
                instance = FindObjectOfType<Cloud>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Every Cloud after the first destroys only its own component, so just one instance stays
    /// registered across scene loads.
    /// </summary>
    void Awake()
    {
        if (Cloud.I != this)
        {
            Destroy(this);
            return;
        }
        instance = this;

        DontDestroyOnLoad(this); // survit aux changements de scene
    }
    #endregion


    void Start()
    {
        // With ExecuteInEditMode this also runs in the editor, where no dictionary is built and no
        // callbacks are hooked.
        if (Application.isPlaying == false) return;

        BuildDatas();

        // enregistrer les ONCHANGE tout de suite pour commencer à detecter quelque chose
        foreach (KeyValuePair<string, Data> d in datas)
        {
            if (debug) Debug.Log("key : " + d.Key);
            // Every entry reports into the same datachanged, so a change to any value marks the
            // whole slot for resending.
            d.Value.register_onchange(datachanged);
        }
    }



    /// <summary>
    /// Public way to merge external bytes. It takes the same path as a load: parse and then sync
    /// each known key.
    /// </summary>
    public void DataCloud(byte[] v)
    {
        data = v;
    }

    /// <summary>
    /// Only records the change. The actual send waits for LateUpdate, which debounces bursts of
    /// changes.
    /// </summary>
    private void datachanged()
    {
        cloudToSend = true;// indique qu'il faut emettre un nv message
        lastChange = Time.time;
    }

    private bool isSignedIn;
    /// <summary>
    /// Both times are Time.time in seconds. lastChange drives the send delay and lastCheck
    /// throttles the sign-in poll.
    /// </summary>
    private float lastChange;
    private float lastCheck;
    public bool debug;
    private bool cloudToSend;
    /// <summary>
    /// The bytes of the last upload, kept so that an identical payload is not sent again.
    /// </summary>
    private byte[] exData;



    /// <summary>
    /// Runs every frame. onCloudFinish returns at once unless a change is pending, so a send
    /// happens only after 10 s with no further change. For example, changes at 3 s and 8 s lead to
    /// one send at just past 18 s.
    /// </summary>
    void LateUpdate()
    {
        // temporise l'envoi au serveur ;
        if (Time.time - lastChange > 10)
        {
            onCloudFinish();
        }

        // Sign-in is polled at most once every 2 seconds.
        if (Time.time - lastCheck < 2) return;
        lastCheck = Time.time;

        bool isSignedInNew = AndroidPlugin.GameServices.isSignedIn();

        // vérification permanente du status SignedIN du service
        if (isSignedIn != isSignedInNew)
        {
            isSignedIn = isSignedInNew;
            // on doit recharger
            if (isSignedIn)
            {
                // Only the transition from signed out to signed in triggers a load. The result
                // comes back through GameServices_onStateLoaded.
                AndroidPlugin.GameServices.AppState.load(0);
            }
        }

    }

    /// <summary>
    /// Writes the 4 bytes of val in machine byte order. Because index is passed by value, callers
    /// must advance their own index by 4.
    /// </summary>
    void fillInt(int val, byte[] data, int index)
    {
        byte[] bytes = BitConverter.GetBytes(val);
        foreach (byte b in bytes)
        {
            data[index++] = b;
        }
    }

    /// <summary>
    /// Each record costs 4 bytes of key length, one byte per key character, 4 bytes of content
    /// length, and the content itself.
    /// </summary>
    public int dataLength
    {
        get
        {
            int l = 0;
            foreach (KeyValuePair<string, Data> d in  datas)
            {
                // For example, the "Version" record is 4 + 7 + 4 + 8 = 23 bytes.
                l += d.Value.length() + 4 + d.Key.Length + 4;
            }
            return l;
        }
    }

    /// <summary>
    /// The getter serializes every entry in datas into one buffer, and the setter parses such a
    /// buffer and merges it into the local values.
    /// </summary>
    private byte[] data
    {
        get
        {
            int size = dataLength;
            byte[] b = new byte[size];

            int index = 0;
            foreach (KeyValuePair<string, Data> d in datas)
            {
                // enregistre la longueur de la clé
                fillInt(d.Key.Length, b, index);
                index += 4;
                // enregistre la clé
                for (int i = 0; i < d.Key.Length; i++) b[index++] = (byte)d.Key[i];

                // The length is asked once and reused both for the header and for advancing the
                // index, so fill must write exactly length() bytes.
                int l = d.Value.length();
                // enregistre la longueur du contenu
                fillInt(l, b, index);
                index += 4;
                // enregistre le contenu
                d.Value.fill(b, index);
                // The next record starts directly after this content, with no padding.
                index += l;
            }
            if (debug) Debug.Log("serialisation : len=" + size + " index=" + index);
            return b;
        }
        // Records are read in order. Parsing stops at a zero key length, or as soon as a length
        // would run past the end of the buffer.
        set
        {
            if (debug) Debug.Log("deserialisation : len = " + value.Length);

            Dictionary<string, int> pairs = new Dictionary<string, int>();
            int offset = 0;
            // At least 4 bytes must remain to read a key length, so trailing bytes shorter than
            // that are ignored.
            while (offset <= value.Length - 4)
            {
                int l = BitConverter.ToInt32(value, offset);
                if (debug) Debug.Log("len=" + l);
                if (l == 0) break; // on a dépassé la fin des données valides
                offset += 4;
                // la clé et la longueur du contenu doivent tenir dans les données
                if (l < 0 || l > value.Length - offset - 4) break;
                char[] key = new char[l];
                for (int i = 0; i < l; i++) key[i] = (char) value[i + offset];
                string sKey = new string(key, 0, l);
                // Each key byte becomes one char, the inverse of how the getter wrote it.
                offset += l;

                // deserialise la longueur
                int lenVal = BitConverter.ToInt32(value, offset);
                if (debug) Debug.Log("key = " + sKey + " len=" + lenVal);
                offset += 4;
                // le contenu doit tenir dans les données
                if (lenVal < 0 || lenVal > value.Length - offset) break;

                // Enregistre le départ des octets concernés pour le parse
                pairs[sKey] = offset;
                // Only the content start is stored here. A later record with the same key
                // overwrites the earlier start.
                offset += lenVal;
            }

            if (debug) Debug.Log("pairs =" + datas);

            // Calcul de la version à utiliser
            DataVersion cloudVersion = new DataVersion();
            int versionStart;
            // The version record is located first so that its object can be passed to every other
            // entry's sync.
            if (pairs.TryGetValue(const_version, out versionStart))
            {
                cloudVersion.sync(value, versionStart, null);
            }

            // enfin on applique la valeur du cloud
            foreach(KeyValuePair<string,int> d in pairs )
            {
                // Records whose keys match no local entry are skipped, so values removed locally
                // do not break parsing.
                if (datas.ContainsKey(d.Key))
                {
                    datas[d.Key].sync(value, d.Value, cloudVersion);
                    if (debug) Debug.Log("resolve : " + d.Key);
                }
                else
                {
                    if (debug) Debug.Log("key not found : " + d.Key);
                }
            }
        }

    }

    /// <summary>
    /// Compares byte by byte. Arrays of different lengths are unequal at once.
    /// </summary>
    private bool samedata(byte[] a, byte[] b)
    {
        if (a.Length != b.Length) return false;
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] != b[i]) return false;
        }
        return true;
    }


    /// <summary>
    /// The pending flag is cleared even when the send is skipped, so the same unchanged payload is
    /// not rebuilt every frame.
    /// </summary>
    public void onCloudFinish()
    {
        if (cloudToSend == false) return; // pas besoin d'envoyer un upadte des data

        if (debug) Debug.Log("SEND");
        byte[] current = data;
        cloudToSend = false;

        // LES 2 LIGNES SONT INDISPENSABLES ! ! ! 
        if (exData != null && samedata(current, exData)) return;

        // exData is updated only on a real send, so the comparison is always against what was last
        // uploaded.
        exData = current;
        AndroidPlugin.GameServices.AppState.updateImmediate(0, current);
    }


    /// <summary>
    /// stateKey and resolvedVersion are passed back to resolve unchanged.
    /// </summary>
    public void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) 
    {
        if (debug) Debug.Log("GameServices_onStateConflict(" + stateKey + ", " + resolvedVersion + ", ..., ...)");

        // gestion de fusion des données du cloud avec celles du jeu ;
        // résolution uniquement sur certaine variables

        // recupere la version du cloud et l'intégre dans celle du jeu ...
        // The assignment merges the server bytes into the local values. The getter then serializes
        // the merged result, and that result is what gets sent as the resolution.
        data = serverData;

        // et on envoi le resultat du resolve
        AndroidPlugin.GameServices.AppState.resolve(stateKey, resolvedVersion, data);


    }


    /// <summary>
    /// A null payload returns before any parsing. Any non-null payload is merged whatever
    /// statusCode says, and nothing is sent back from here.
    /// </summary>
    public void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) 
    {
        if (data == null)
        {
            if (debug) Debug.Log("GameServices_onStateLoaded(" + statusCode + ", " + stateKey + ", NULL)");
            return;
        }

        if (debug) Debug.Log("GameServices_onStateLoaded(" + statusCode + ", " + stateKey + ", ..." + data + ")");
        this.data = data;

        
    }

    /// <summary>
    /// The 8-byte version record: version_cloud followed by version_app. Its sync and
    /// register_onchange do nothing, so a cloud copy never alters these values and they never mark
    /// the slot dirty.
    /// </summary>
    [System.Serializable]
    public class DataVersion : Data
    {
        public int version_cloud = 1;// fixe de la version logicielle
        public int version_app = 0;
        public int length()
        {
            return 8;
        }
        public void fill(byte[] data, int start)
        {
            byte[] bytes = BitConverter.GetBytes(version_cloud);
            foreach (byte b in bytes)
            {
                data[start++] = b;
            }
            bytes = BitConverter.GetBytes(version_app);
            foreach (byte b in bytes)
            {
                data[start++] = b;
            }
        }
        public void sync(byte[] data, int start, DataVersion exVersion)
        {
           //nothing
        }
        public void register_onchange(System.Action onchange)
        {
            //nothing
        }

    }

    /// <summary>
    /// Lets a field on another script act as a synced value. BuildDatas keys it by mb name and
    /// field and stores f as the entry.
    /// </summary>
    [System.Serializable]
    public class DataProvider : ScriptField<Data>
    {

    }


    /// <summary>
    /// Base class for a component that supplies its own byte layout and merge rule. It is keyed
    /// only by the name of its game object.
    /// </summary>
    public abstract class DataBehaviour : MonoBehaviour, Data
    {
        abstract public int length();
        abstract public void fill(byte[] data, int start);
        abstract public void sync(byte[] data, int start, DataVersion exVersion);
        abstract public void register_onchange(System.Action onchange);

    }

    /// <summary>
    /// A single flag stored as one byte. Only a cloud byte equal to 1 counts as true.
    /// </summary>
    [System.Serializable]
    public class PlayerPreferenceBoolData : Data
    {
        public ScriptFieldPlayerPreferenceBool pref;
        public enum resolver { resolveOr, resolveAnd };
        public resolver solve;


        public int length()
        {
            return 1;
        }

        public void fill(byte[] b, int index)
        {
            b[index] = (byte)(pref.f.val ? 1 : 0);
        }

        /// <summary>
        /// Example: with a local false and a cloud byte of 1, resolveOr gives true and resolveAnd
        /// keeps false. An index outside the buffer leaves the value unchanged.
        /// </summary>
        public void sync(byte[] b, int index, DataVersion exVersion)
        {
            if (index < 0 || index >= b.Length) return;
            switch(solve)
            {
                case resolver.resolveAnd:
                    pref.f.val = (pref.f.val && b[index] == 1);
                    break;
                case resolver.resolveOr:
                    pref.f.val = (pref.f.val || b[index] == 1);
                    break;
            }
        }

        public void register_onchange(System.Action onchg)
        {

            pref.f.addOnChange(onchg);
        }

    }

    /// <summary>
    /// A single int stored as 4 bytes.
    /// </summary>
    [System.Serializable]
    public class PlayerPreferenceIntData : Data
    {
        public ScriptFieldPlayerPreference pref;
        public enum resolver { resolveLarger, resolveSmaller };
        /// <summary>
        /// 0 is the first enum member, resolveLarger.
        /// </summary>
        public resolver solve = 0;

        public int length()
        {
            return 4;
        }

        public void fill(byte[] b, int index)
        {
            byte[] bytes = BitConverter.GetBytes(pref.f.val);
            foreach (byte t in bytes)
            {
                b[index++] = t;
            }

        }

        /// <summary>
        /// Example: with local 5 and cloud 8, resolveLarger gives 8 and resolveSmaller keeps 5.
        /// Fewer than 4 bytes after index leaves the value unchanged.
        /// </summary>
        public void sync(byte[] b, int index, DataVersion exVersion)
        {
            if (index < 0 || index > b.Length - 4) return;
            int current = BitConverter.ToInt32(b, index);
            switch (solve)
            {
                case resolver.resolveLarger:
                    pref.f.val = Mathf.Max(pref.f.val, current);
                    break;
                case resolver.resolveSmaller:
                    pref.f.val = Mathf.Min(pref.f.val, current);
                    break;
            }
        }

        public void register_onchange(System.Action onchg)
        {
            pref.f.addOnChange(onchg);
        }
    }

    /// <summary>
    /// A balance stored as 8 bytes, val and then spent, so both halves of the total travel
    /// together.
    /// </summary>
    [System.Serializable]
    public class PlayerPreferenceTransactionData : Data
    {
        public ScriptFieldPlayerPreferenceTransaction pref;

        public int length()
        {
            return 4 + 4; // 1 int pour la val et un pour le spen
        }

        public void fill(byte[] b, int index)
        {
            byte[] bytes = BitConverter.GetBytes(pref.f.val);
            foreach (byte t in bytes)
            {
                b[index++] = t;
            }
            bytes = BitConverter.GetBytes(pref.f.spent);
            foreach (byte t in bytes)
            {
                b[index++] = t;
            }

        }

        /// <summary>
        /// Example: local 30 val with 10 spent (40) against cloud 25 with 20 spent (45) makes the
        /// cloud pair win. Against cloud 20 with 20 spent (also 40), the tie goes to the smaller
        /// val, 20.
        /// </summary>
        public void sync(byte[] b, int index, DataVersion exVersion)
        {
            if (index < 0 || index > b.Length - 8) return;
            int v = BitConverter.ToInt32(b, index);
            int s = BitConverter.ToInt32(b, index + 4);

            // le projet avec le plus de pieces est prioritaire
            if (v + s > pref.f.val + pref.f.spent)
            {
                pref.f.unsafeForce(v, s);
            }
            // a equalité on prend le plus petit ( pour les achats )
            if (v + s == pref.f.val + pref.f.spent && v < pref.f.val)
            {
                // After a forced copy from the first test, val equals v, so this test cannot apply
                // a second time.
                pref.f.unsafeForce(v, s);
            }

        }

        public void register_onchange(System.Action onchg)
        {
            pref.f.addOnChange(onchg);
        }
    }


    /// <summary>
    /// A DateTime stored as the 8-byte value from ToBinary, which keeps its kind along with its
    /// ticks.
    /// </summary>
    [System.Serializable]
    public class PlayerPreferenceDateTimeData : Data
    {
        public ScriptFieldPlayerPreferenceDateTime pref;
        public enum resolver { resolveLarger, resolveSmaller };
        public resolver solve = 0;

        public int length()
        {
            return 8;
        }

        public void fill(byte[] b, int index)
        {
            byte[] bytes = BitConverter.GetBytes(pref.f.val.ToBinary());
            foreach (byte t in bytes)
            {
                b[index++] = t;
            }

        }

        public void sync(byte[] b, int index, DataVersion exVersion)
        {
            if (index < 0 || index > b.Length - 8) return;
            DateTime current;
            try
            {
                // FromBinary rejects out-of-range values with ArgumentException. The catch below
                // then leaves the local date untouched.
                current = DateTime.FromBinary(BitConverter.ToInt64(b, index));
            }
            catch (ArgumentException)
            {
                return;
            }
            switch (solve)
            {
                case resolver.resolveLarger:
                    // resolveLarger keeps the later date and resolveSmaller the earlier one. When
                    // the two are equal, either branch keeps the local value.
                    pref.f.val = (DateTime.Compare(pref.f.val, current) < 0) ? current : pref.f.val;
                    break;
                case resolver.resolveSmaller:
                    pref.f.val = (DateTime.Compare(pref.f.val, current) < 0) ? pref.f.val : current;
                    break;
            }
        }

        public void register_onchange(System.Action onchg)
        {
            pref.f.addOnChange(onchg);
        }
    }

    /// <summary>
    /// A one-dimensional int array stored as a 4-byte count followed by size ints.
    /// </summary>
    [System.Serializable]
    public class PlayerPreferenceArrayInt : Data
    {
        public ScriptFieldPlayerPreferenceArrayInt pref;
        public enum resolver { resolveLarger, resolveSmaller };
        public resolver solve = 0;
        public int size;// tableau 1D

        public int length()
        {
            return 4 * size + 4;
        }

        public void fill(byte[] b, int index)
        {
            byte[] bytes = BitConverter.GetBytes(size);
            foreach (byte t in bytes)
            {
                b[index++] = t;
            }
            for (int i = 0; i < size; i++)
            {
                bytes = BitConverter.GetBytes(pref.f[i]);
                foreach (byte t in bytes)
                {
                    b[index++] = t;
                }
            }

        }

        /// <summary>
        /// Only the first elements present on both sides are merged. Local elements past the cloud
        /// count keep their values.
        /// </summary>
        public void sync(byte[] b, int index, DataVersion exVersion)
        {
            if (index < 0 || index > b.Length - 4) return;
            // Example: a local size of 5, a stored count of 8 and 20 bytes left after the count
            // give min(5, 8) = 5, then min(5, 20/4) = 5. A negative stored count makes the loop
            // run zero times.
            int cloudLen = Mathf.Min(size, BitConverter.ToInt32(b, index));
            index += 4;
            cloudLen = Mathf.Min(cloudLen, (b.Length - index) / 4);
            // on prend en compte le minimum des deux variables ...
            for(int i = 0 ; i < cloudLen ; i ++)
            {
                int current = BitConverter.ToInt32(b, index);
                index += 4;
                switch (solve)
                {
                    case resolver.resolveLarger:
                        pref.f[i] = Mathf.Max(pref.f[i], current);
                        break;
                    case resolver.resolveSmaller:
                        pref.f[i] = Mathf.Min(pref.f[i], current);
                        break;
                }
            }
        }


        public void register_onchange(System.Action onchg)
        {
            pref.f.addOnChange(onchg);
        }
    }
    /// <summary>
    /// A one-dimensional bool array stored as a 4-byte count followed by one byte per element.
    /// </summary>
    [System.Serializable]
    public class PlayerPreferenceArrayBool : Data
    {
        public ScriptFieldPlayerPreferenceArrayBool pref;
        public enum resolver { resolveOr, resolveAnd };
        public resolver solve;
        public int size;// tableau 1D

        public int length()
        {
            return size + 4;
        }

        public void fill(byte[] b, int index)
        {
            byte[] bytes = BitConverter.GetBytes(size);
            foreach (byte t in bytes)
            {
                b[index++] = t;
            }
            for (int i = 0; i < size; i++)
            {
                // index already points past the count here, so element i goes to index + i.
                b[index + i] = (byte)(pref.f[i] ? 1 : 0) ;
            }
        }

        public void sync(byte[] b, int index, DataVersion exVersion)
        {
            if (index < 0 || index > b.Length - 4) return;
            int cloudLen = Mathf.Min(size, BitConverter.ToInt32(b, index));
            index += 4;
            // Each element is one byte, so the remaining byte count itself caps the loop.
            cloudLen = Mathf.Min(cloudLen, b.Length - index);
            // on prend en compte le minimum des deux variables ...
            for (int i = 0; i < cloudLen; i++)
            {
                bool current = (b[index++] == 1);
                switch (solve)
                {
                    case resolver.resolveAnd:
                        pref.f[i] = (pref.f[i] && current);
                        break;
                    case resolver.resolveOr:
                        pref.f[i] = (pref.f[i] || current);
                        break;
                }
            }
        }


        public void register_onchange(System.Action onchg)
        {
            pref.f.addOnChange(onchg);
        }
    }

    /// <summary>
    /// A two-dimensional int array stored as sizeX, then sizeY, then all cells row by row, with j
    /// varying fastest.
    /// </summary>
    [System.Serializable]
    public class PlayerPreferenceArray2DInt : Data
    {
        public ScriptFieldPlayerPreferenceArray2DInt pref;
        public enum resolver { resolveLarger, resolveSmaller };
        public resolver solve = 0;
        public int sizeX;// tableau 2D
        public int sizeY;

        public int length()
        {
            return 4 * sizeX * sizeY + 4 + 4;
        }

        public void fill(byte[] b, int index)
        {
            byte[] bytes = BitConverter.GetBytes(sizeX);
            foreach (byte t in bytes)
            {
                b[index++] = t;
            }
            bytes = BitConverter.GetBytes(sizeY);
            foreach (byte t in bytes)
            {
                b[index++] = t;
            }
            for (int i = 0; i < sizeX; i++)
            {
                for (int j = 0; j < sizeY; j++)
                {
                    bytes = BitConverter.GetBytes(pref.f[i, j]);
                    foreach (byte t in bytes)
                    {
                        b[index++] = t;
                    }
                }
            }

        }

        /// <summary>
        /// Example: a local 3x4 grid against a stored 5x6 grid with 120 bytes of cells. Rows =
        /// min(3, 5, 120/4/6 = 5) = 3 and columns = min(4, 6) = 4. Each row reads 4 cells and then
        /// skips 2 × 4 = 8 bytes.
        /// </summary>
        public void sync(byte[] b, int index, DataVersion exVersion)
        {
            if (index < 0 || index > b.Length - 8) return;
            int cloudLenX = Mathf.Min(sizeX, BitConverter.ToInt32(b, index));
            index += 4;
            int storedLenY = BitConverter.ToInt32(b, index);
            int cloudLenY = Mathf.Min(sizeY, storedLenY);
            index += 4;
            // The row count is capped so that rows of storedLenY ints fit in the remaining bytes.
            // The check on storedLenY avoids dividing by zero.
            if (storedLenY > 0) cloudLenX = Mathf.Min(cloudLenX, (b.Length - index) / 4 / storedLenY);
            // on prend en compte le minimum des deux variables ...
            for (int i = 0; i < cloudLenX; i++)
            {
                // A zero or negative stored row length makes cloudLenY non-positive, so no cells
                // are read and the skip below is zero.
                for (int j = 0; j < cloudLenY; j++)
                {
                    int current = BitConverter.ToInt32(b, index);
                    index += 4;
                    switch (solve)
                    {
                        case resolver.resolveLarger:
                            pref.f[i, j] = Mathf.Max(pref.f[i, j], current);
                            break;
                        case resolver.resolveSmaller:
                            pref.f[i, j] = Mathf.Min(pref.f[i, j], current);
                            break;
                    }
                }
                // Stored columns past the local grid are skipped.
                index += 4 * (storedLenY - cloudLenY);
            }
        }


        public void register_onchange(System.Action onchg)
        {
            pref.f.addOnChange(onchg);
        }
    }
    /// <summary>
    /// A two-dimensional bool array stored as sizeX, then sizeY, then one byte per cell, row by
    /// row.
    /// </summary>
    [System.Serializable]
    public class PlayerPreferenceArray2DBool : Data
    {
        public ScriptFieldPlayerPreferenceArray2DBool pref;
        public enum resolver { resolveOr, resolveAnd };
        public resolver solve;
        public int sizeX;// tableau 2D
        public int sizeY;

        public int length()
        {
            return sizeX * sizeY + 8;
        }

        public void fill(byte[] b, int index)
        {
            byte[] bytes = BitConverter.GetBytes(sizeX);
            foreach (byte t in bytes)
            {
                b[index++] = t;
            }
            bytes = BitConverter.GetBytes(sizeY);
            foreach (byte t in bytes)
            {
                b[index++] = t;
            }
            for (int i = 0; i < sizeX; i++)
            {
                for (int j = 0; j < sizeY; j++)
                {
                    b[index++] = (pref.f[i, j] ? (byte)1 : (byte)0);
                }
            }
        }

        public void sync(byte[] b, int index, DataVersion exVersion)
        {
            if (index < 0 || index > b.Length - 8) return;
            int cloudLenX = Mathf.Min(sizeX, BitConverter.ToInt32(b, index));
            index += 4;
            int storedLenY = BitConverter.ToInt32(b, index);
            int cloudLenY = Mathf.Min(sizeY, storedLenY);
            index += 4;
            // A cell is one byte here, so the remaining bytes divided by the stored row length
            // give the number of whole rows that fit.
            if (storedLenY > 0) cloudLenX = Mathf.Min(cloudLenX, (b.Length - index) / storedLenY);
            // on prend en compte le minimum des deux variables ...
            for (int i = 0; i < cloudLenX; i++)
            {
                for (int j = 0; j < cloudLenY; j++)
                {
                    bool current = (b[index++] == 1);
                    switch (solve)
                    {
                        case resolver.resolveAnd:
                            pref.f[i, j] = (pref.f[i, j] && current);
                            break;
                        case resolver.resolveOr:
                            pref.f[i, j] = (pref.f[i, j] || current);
                            break;
                    }
                }
                // Skips the stored columns that lie beyond the local grid, one byte each.
                index += storedLenY - cloudLenY;
            }
        }


        public void register_onchange(System.Action onchg)
        {
            pref.f.addOnChange(onchg);
        }
    }

    /// <summary>
    /// The contract every synced value keeps. fill writes exactly length() bytes at start, sync
    /// reads that same layout from start and merges it into the local value, and register_onchange
    /// hooks the callback that marks the slot dirty.
    /// </summary>
    public interface Data
    {
        int length();
        void fill(byte[] data, int start);
        void sync(byte[] data, int start, DataVersion exVersion);
        void register_onchange(System.Action onchange);
    }

}
