/*
 * Empty component whose constructor, Start and Update do nothing.
 */
using UnityEngine;

public class HolyGem : MonoBehaviour
{
    public HolyGem()
    {
    }
    void Start()
    {
    }

    void Update()
    {
    }
}
