/*
 * A generic singleton: the instance is found lazily in the scene, and the setter and Awake fill
 * only an empty slot, so the first one wins.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
  private static T _instance;
  public static T instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = GameObject.FindObjectOfType<T>();
      }
      return _instance;
    }
    set
    {
      if (_instance == null)
      {
        _instance = value;
      }
    }
  }

  public void Awake()
  {
    if (_instance == null)
    {
      _instance = this as T;
    }
  }
}
