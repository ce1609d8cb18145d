/*
 * Scatters every blast piece with a random velocity change on Start, and can give all pieces one
 * material.
 */
using UnityEngine;

public class AddExplosion : MonoBehaviour
{
    public GameObject[] blast;

    private void Start()
    {
        VanBlast();
    }

    public void VanBlast()
    {
        foreach (var g in blast)
        {
            // Random.Range with int arguments excludes its maximum, so y is always 1 and z runs
            // from -1 to 4.
            g.GetComponent<Rigidbody>().AddForce(new Vector3
            (Random.Range(-3.5f, 3.5f), Random.Range(1, 2), Random.Range(-1, 5)), ForceMode.VelocityChange);
        }

    }
    public void ApplyMaterial(Material mat)
    {
        foreach (var g in blast)
        {
            g.GetComponent<MeshRenderer>().material = mat;
        }
    }
}
