/*
 * Saves and loads one game object per active platform user as BinaryFormatter bytes. Saving always
 * writes a local file under the persistent data path; when the Play Games user is signed in, it
 * also opens a cloud saved game and commits the same bytes through a chain of callbacks. Loading
 * reads the cloud save when signed in, and otherwise the local file. Deserialization goes through
 * a binder that admits only save types. Results reach callers through callbacks, with false or
 * default(T) on failure; Saver and Loader keep the pending callback in fields, so each instance
 * should serve one request at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

class LoadSaveManager {
    public static bool _loadingOrSaving;
    public delegate void OnSaveDone(bool success);

    /// <summary>
    /// On a serialization error the message is logged and whatever bytes reached the stream are
    /// still returned, which may be an empty array.
    /// </summary>
    public static byte[] SerializeBinary<T>(T objectToSerialize) {
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream memoryStream = new MemoryStream();
        try
        {
            formatter.Serialize(memoryStream, objectToSerialize);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
        return memoryStream.ToArray();
    }

    /// <summary>
    /// Any failure, such as null data (data.Length throws), a type rejected by the binder, or a
    /// cast mismatch, is logged and yields default(T) instead of throwing.
    /// </summary>
    public static void DeserializeBinary<T>(byte[] data, out T deserialzedObject) {
        try
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveTypesBinder();
            MemoryStream memoryStream = new MemoryStream();

            memoryStream.Write(data, 0, data.Length);
            // Write leaves the position at the end, so without this rewind Deserialize would read
            // nothing and throw.
            memoryStream.Seek(0, SeekOrigin.Begin);

            deserialzedObject = (T)formatter.Deserialize(memoryStream);
            return;
        }
        catch(Exception ex)
        {
            Debug.Log(ex.Message);
        }
        deserialzedObject = default(T);
    }

    /// <summary>
    /// Builds only the types a save is made of: the game's own, and lists and arrays of them or of
    /// plain values. Any other type named in the bytes stops the load.
    /// </summary>
    class SaveTypesBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Passing true makes an unresolvable name throw, and DeserializeBinary's catch turns
            // that into a failed load.
            Type type = Type.GetType(typeName + ", " + assemblyName, true);
            if (!IsSaveType(type))
            {
                throw new SerializationException(string.Format("Not a save type:{0}", typeName));
            }
            return type;
        }

        /// <summary>
        /// Array and List types are unwrapped recursively. For example, List&lt;int[]&gt; reduces
        /// to int[] and then to int, which is accepted. Dictionary&lt;string,int&gt; is generic but
        /// not a List, so it reaches the final test, is neither primitive nor from this assembly,
        /// and is rejected.
        /// </summary>
        static bool IsSaveType(Type type)
        {
            if (type.IsArray)
            {
                return IsSaveType(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSaveType(type.GetGenericArguments()[0]);
            }
            return type.IsPrimitive || type == typeof(string) || type.Assembly == typeof(LoadSaveManager).Assembly;
        }
    }

    static string Filename(PlatformUser user) {
        // Player number 2 gives "2_save.dat". The same name is used both for the local file and
        // for the cloud saved game.
        return string.Format("{0}_save.dat", user.playerNumber);
    }

    static string FilePath(PlatformUser user)
    {
        string filepath = Application.persistentDataPath + "/" + Filename(user);
        Debug.Log(string.Format("FilePath:{0}", filepath));
        return filepath;
    }

    public class Saver
    {
        OnSaveDone m_onSaveDone;
        byte[] m_bytesToSave;
        ISavedGameClient m_savedGameClient;

        public Saver()
        {
        }

        public void Save<T>(T objectToSave, OnSaveDone onSaveDone)
        {
            try
            {
                byte[] data = LoadSaveManager.SerializeBinary(objectToSave);
                string fileName = Filename(PlatformUserManager.GetActiveUser());
                Debug.Log(string.Format("Writing:{0}", data.Length));

                // This branch does not return, so the local file below is written as well.
                if (PlayGamesPlatform.Instance.localUser.authenticated)
                {
                    // save to google play
                    m_onSaveDone = onSaveDone; // store parameters for the second level callback OnSavedGameWritten
                    // OnSavedGameOpened runs later and needs these bytes and the callback, so they
                    // are kept on the instance.
                    m_bytesToSave = data;

                    m_savedGameClient = PlayGamesPlatform.Instance.SavedGame;
                    // The cloud callback may arrive after Save returns, so onSaveDone can run a
                    // second time with the cloud result.
                    m_savedGameClient.OpenWithAutomaticConflictResolution(fileName, DataSource.ReadCacheOrNetwork,
                        ConflictResolutionStrategy.UseOriginal, OnSavedGameOpened);
                }
                using (FileStream file = File.Create(FilePath(PlatformUserManager.GetActiveUser())))
                {
                    Debug.Log(string.Format("Writing:{0}", data.Length));
                    file.Write(data, 0, data.Length);
                    file.Close();
                }
                // This reports only the local write. The cloud result is reported separately
                // through OnSavedGameWritten.
                onSaveDone(true);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
                onSaveDone(false);
            }
        }

        public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            if (status == SavedGameRequestStatus.Success)
            {
                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                // The description carries the current local time, formatted with the default
                // culture.
                builder = builder.WithUpdatedDescription("Saved game at " + DateTime.Now);

                SavedGameMetadataUpdate updatedMetadata = builder.Build();

                // This commits the bytes stored by Save. OnSavedGameWritten then reports the
                // outcome through the stored callback.
                m_savedGameClient.CommitUpdate(game, updatedMetadata, m_bytesToSave, OnSavedGameWritten);
            }
            else
            {
                // handle error
                Debug.Log("Unable to open saved game file.");
                m_onSaveDone(false);
            }
        }

        public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            if (status == SavedGameRequestStatus.Success)
            {
                m_onSaveDone(true);
            }
            else
            {
                // handle error
                m_onSaveDone(false);
            }
        }
    }


    public class Loader<T>
    {
        public delegate void OnLoadDone(T loadedObject);

        OnLoadDone m_onLoadDone;

        public Loader()
        {
        }

        /// <summary>
        /// When the user is signed in, only the cloud save is read and the local file is ignored.
        /// Otherwise a missing local file throws inside the try, and the catch reports default(T).
        /// </summary>
        public void Load(int dummyPlayerNumber, OnLoadDone onLoadDone)
        {
            try
            {
                if (PlayGamesPlatform.Instance.localUser.authenticated)
                {
                    // The callback is stored because the cloud path completes in OnSavedGameOpened
                    // and OnSavedGameDataRead, not here.
                    m_onLoadDone = onLoadDone;
                    ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
                    string fileName = Filename(PlatformUserManager.GetActiveUser());
                    savedGameClient.OpenWithAutomaticConflictResolution(fileName, DataSource.ReadCacheOrNetwork,
                        ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
                    return;
                }

                using (FileStream file = File.Open(FilePath(PlatformUserManager.GetActiveUser()), FileMode.Open))
                {
                    // An empty file is reported as default(T) without attempting deserialization.
                    if (file.Length == 0)
                    {
                        Debug.Log("File Is Zero Length");
                        onLoadDone(default(T));
                        return;
                    }
                    byte[] data = new byte[file.Length];
                    file.Read(data, 0, (int)file.Length);
                    T obj;
                    // If deserialization fails, obj is default(T), and that value is passed on as
                    // the result.
                    LoadSaveManager.DeserializeBinary(data, out obj);
                    Debug.Log(obj);
                    onLoadDone(obj);
                    return;
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
                onLoadDone(default(T));
                return;
            }
        }

        /// <summary>
        /// When the save opens successfully, the binary read continues in OnSavedGameDataRead.
        /// Otherwise the caller receives default(T) immediately.
        /// </summary>
        public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
        {
            if (status == SavedGameRequestStatus.Success)
            {
                // read the saved game data
                ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

                savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
            }
            else
            {
                // handle error
                Debug.Log("Failed to open saved game file.");
                m_onLoadDone(default(T));
            }
        }

        public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
        {
            if (status == SavedGameRequestStatus.Success)
            {
                T obj;
                // Cloud bytes pass through the same binder as local ones, so a disallowed type
                // yields default(T).
                LoadSaveManager.DeserializeBinary(data, out obj);
                m_onLoadDone(obj);
                return;
            }
            else
            {
                // handle error
                Debug.Log("Failed to read saved game file.");
                m_onLoadDone(default(T));
            }
        }
    }
}
