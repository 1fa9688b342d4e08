/*
 * Unity component holding an ip and a count, whose name setter also writes the value into the Text
 * on child Label.
 */
using SDK;
using UnityEngine;
using UnityEngine.UI;

public class ServerController : MonoBehaviour {

    public string ip = string.Empty;
    public int count = 100;
    string _name;
    public string name
    {
        get
        {
            return _name;
        }
        set
        {
            transform.FindChild("Label").GetComponent<Text>().text = value;
            _name = value;
        }
    }
}
