/*
 * Swaps the resource bar's background image between a normal sprite and a heavy sprite, both
 * assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class Resources_bar_manager : MonoBehaviour
{
    public Sprite normal_bg;
    public Sprite heavy_bg;
    public Image bg_img;
    
    public void switch_to_normal_bg()
    {
        bg_img.sprite = normal_bg;
    }
    
    public void switch_to_heavy_bg()
    {
        bg_img.sprite = heavy_bg;
    }
}
