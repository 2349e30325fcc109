using System;
using System.Xml.Serialization;
using UnityEngine;
using PelveTec.Services;

[XmlRoot("Weapons")]
public class WeaponCollectorData
{
    [XmlArray("WeaponsList")]
    [XmlArrayItem("Weapon")]
    public WeaponData[] Weapons;
}

/// <summary>
/// One weapon entry from XML: rateo is seconds between shots and also sets the player's heat
/// limits; typeofShot picks the BulletN prefab.
/// </summary>
public class WeaponData
{
    [XmlAttribute("id")]
    public int id;
    public float rateo;
    public int damage;
    public float bulletVelocity;
    public float lockArea;
    //Type of shot
    public int typeofShot;

    //Audio
    public string WeaponSound;
}

/// <summary>
/// Byte-backed, so the global getter prints 0 or 1.
/// </summary>
public enum DeviceType : byte {
    PC, Mobile
}

public interface IDataLoader : IService
{
    T Load<T>(string filePath);
}

public interface ILauncherRegistry
{
    void SetUp(string registryPath);
    string Read(string key);
    void Write(string key, string val);
}

public interface IUserDataLoader : IService {
    /// <summary>
    /// Restituisce il tipo di dalto specificato a partire delle stringa di chiave "varName".
    /// E' possibile caricare solo tipi semplici, come int, string, substr, float,...
    /// </summary>
    T Load<T>(string varName);

    /// <summary>
    /// Salva un tipo di dato limitante, come int, string, substr, float,...utilizzando la chiave specificata.
    /// </summary>
    void Save<T>(string varName, T obj);

}

/// <summary>
/// The values are also the sound folder indices used by the test loader.
/// </summary>
public enum Language : byte{
    Italiano = 1, Inglese = 0
}

/// <summary>
/// Un DestroyableSingleton è un singleton estensione di MonoBehaviour.
/// In questo caso l'elemento che estende DestroyableSingleton va attaccato ad un elemento nella scena,
/// preventivamente reso statico, o ad un prefab disponibile nelle risorse di gioco.
/// Verrà creata un'unica istanza dell'elemento che sarà quindi accessibile mediante la chiave Instance;
/// le copie successive del componente vengono distrutte.
/// </summary>
/// <typeparam name="T"></typeparam>
public class DestroyableSingleton<T> : ASingleton<T> where T : MonoBehaviour
{
    void Awake()
    {
        InitSingleton();
    }

    protected override void InitSingleton()
    {
        // Only the first instance is kept. A later component on another object is destroyed, but
        // its GameObject stays.
        if (_instance != null)
        {
            if (_instance != gameObject.GetComponent<T>())
            {
                Destroy(gameObject.GetComponent<T>());
            }
        }
        else
        {
            _instance = gameObject.GetComponent<T>();
        }
    }
}
