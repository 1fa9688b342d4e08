/*
 * Sizes the GridLayoutGroup content of a ScrollRect and positions it. init takes the grid,
 * computes how many cells fit in a row and how many rows fill the viewport, and sets the grid
 * height to hold the data, never less than one full viewport. It then places the grid. The count
 * getters report how many cell slots the grid has and how many fit on one page; before init, both
 * return 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scroll_List_controller : MonoBehaviour
{
    public GameObject prompt_top;
    public GameObject prompt_bottom;

    private GameObject grid_root;

    private RectTransform mask_rect;
    private RectTransform grid_rect;
    private GridLayoutGroup grid_layout;

    private int num_in_row;
    private int min_row_count;
    private int row_count;

    public void init(int usefull_data_count, GameObject element_list,bool need_reset_pos = true)
    {
        grid_root = element_list;
        mask_rect = GetComponent<RectTransform>();
        grid_rect = grid_root.GetComponent<RectTransform>();
        grid_layout = grid_root.GetComponent<GridLayoutGroup>();
        GetComponent<ScrollRect>().content = grid_rect;

        // Spacing is added to the width to account for the last cell having no trailing gap. For
        // example, width 500, cell 100 and spacing 10 give floor(510 / 110) = 4.
        num_in_row = Mathf.FloorToInt((grid_rect.rect.width + grid_layout.spacing.x) / (grid_layout.cellSize.x + grid_layout.spacing.x));
        // Rows needed to cover the viewport height plus one pixel, rounded up: height 400, cell
        // 100 and spacing 10 give ceil(401 / 110) = 4.
        min_row_count = Mathf.CeilToInt((mask_rect.rect.height + 1) / (grid_layout.cellSize.y + grid_layout.spacing.y));
        // For example, 10 items at 4 per row need 3 rows, but the minimum of 4 wins. The height is
        // then rows * cell + (rows - 1) * spacing.
        row_count = Mathf.Max(Mathf.CeilToInt((float)usefull_data_count / (float)num_in_row), min_row_count);
        
        grid_rect.sizeDelta = Common.set_v2(grid_rect.rect.width, row_count * grid_layout.cellSize.y + (row_count - 1) * grid_layout.spacing.y);

        reset_grid_position(need_reset_pos);
    }

    /// <summary>
    /// Sets a height for at least 4 rows. Unlike init it ignores min_row_count and leaves row_count
    /// unchanged, so get_element_count still reports the init value.
    /// </summary>
    public void change_grid_size(int row, bool need_reset_pos)
    {
        if (row <= 4)
        {
            row = 4;
        }
        grid_rect.sizeDelta = Common.set_v2(grid_rect.rect.width, row * grid_layout.cellSize.y + (row - 1) * grid_layout.spacing.y);
        reset_grid_position(need_reset_pos);
    }

    public int get_element_count()
    {
        return num_in_row * row_count;
    }

    public int get_element_in_one_page()
    {
        return num_in_row * min_row_count;
    }

    /// <summary>
    /// Shows the bottom prompt, then hides it once the grid's y passes (grid height - viewport
    /// height) / 2.
    /// </summary>
    public void scroll_rect_value_changed()
    {
        prompt_bottom.SetActive(true);
        if (grid_rect.localPosition.y < (mask_rect.rect.height - grid_rect.rect.height) / 2.0f)
        {
        }
        if (grid_rect.localPosition.y > (grid_rect.rect.height - mask_rect.rect.height) / 2.0f)
        {
            prompt_bottom.SetActive(false);
        }
	}

    /// <summary>
    /// true places the grid at y = (-viewport - grid) / 2 and false at (viewport - grid) / 2. For
    /// example, a viewport of 400 and a grid of 800 give -600 and -200.
    /// </summary>
    public void reset_grid_position(bool need_pop_out = true)
    {
        if (need_pop_out == true)
        {
            grid_rect.localPosition = Common.set_v3(0, (-mask_rect.rect.height - grid_rect.rect.height) / 2.0f, 0);    
        }
        else
        {
            grid_rect.localPosition = Common.set_v3(0, (mask_rect.rect.height - grid_rect.rect.height) / 2.0f, 0);
        }        
    }
}
