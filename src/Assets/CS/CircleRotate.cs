/*
 * Two components spin their object about its local up axis every frame.
 */
using UnityEngine; using System.Collections; 
[System.Serializable]
public class CircleRotate1 : MonoBehaviour
{
public CircleRotate1() {
}
public void Update()
{
this.transform.Rotate(Vector3.up * Time.deltaTime * 15);
}
public void Main()
{
}

}



[System.Serializable]
public class CircleRotate2 : MonoBehaviour
{
public CircleRotate2() {
}
public void Update()
{
// Down times -2 equals up times 2, so this turns the same way as CircleRotate1 at 2 degrees per
// second.
this.transform.Rotate(Vector3.down * Time.deltaTime * -2);
}
public void Main()
{
}

}
