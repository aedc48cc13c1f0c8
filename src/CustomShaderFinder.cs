/*
 * An empty Unity component with no members of its own.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class CustomShaderFinder:MonoBehaviour
    {
    }
}
