// A plain stand-in for NGUI's UIPanel: only the alpha that the scripts set.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
}
