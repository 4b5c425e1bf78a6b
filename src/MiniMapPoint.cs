/*
 * An empty MonoBehaviour that GameScene adds to the truck and loader.
 */
using UnityEngine;

public class MiniMapPoint : MonoBehaviour
{
}
