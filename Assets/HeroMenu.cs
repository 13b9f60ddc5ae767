/*
 * Keeps a HeroMenu singleton, set in Awake, that survives scene loads and caches the Canvasmanager
 * in Start.
 */
using UnityEngine;

public class HeroMenu : MonoBehaviour
{
    public static HeroMenu instance { get; private set; }
    public Canvasmanager cm;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        cm = Canvasmanager.instance;
    }

    private void Awake()
    {
        instance = this;
    }
}
