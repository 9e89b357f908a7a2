// Stand-in for the _2dxFX_Shiny_Reflect sprite effect (a shine drawn over a sprite): the game only turns
// it on and off through the inherited `enabled`; nothing is drawn here.
using UnityEngine;

public class _2dxFX_Shiny_Reflect : MonoBehaviour
{
}
