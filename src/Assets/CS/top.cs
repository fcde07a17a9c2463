/*
 * Loads the scene named Title as soon as this component starts.
 */
using UnityEngine; using System.Collections; 
[System.Serializable]
public class top : MonoBehaviour
{
public top() {
}
public void Start()
{
Application.LoadLevel("Title");
}
public void Update()
{
}
public void Main()
{
}

}
