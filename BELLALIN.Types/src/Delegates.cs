using System;

namespace BELLALIN.Types
{
    #region Delegates

    /// <summary>
    /// Event delegate called when an lru is removed.
    /// </summary>
    public delegate void LRURemovedEventHandler(string identify, object sender, EventArgs e);

    #endregion
}
