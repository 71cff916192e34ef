using UnityEngine;

/// <summary>
/// Carousel of items, one a page. It opens on startingPage each time its canvas opens; the canvas
/// sets startingPage in its own OnEnable, which runs before this child's.
/// </summary>
public class ScrollSnapRectItem : ScrollSnapRect {
    public int startingPage;

    void OnEnable()
    {
        _currentPage = startingPage;
    }
}
