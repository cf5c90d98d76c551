/// <summary>
/// Defines which edge should a display transition be applied.
/// </summary>
public enum UniWebViewTransitionEdge
{
  /// <summary>
  /// No edge.
  /// </summary>
  None,
  /// <summary>
  /// Edge mapping to device top.
  /// </summary>
  Top,
  /// <summary>
  /// Edge mapping to device left.
  /// </summary>
  Left,
  /// <summary>
  /// Edge mapping to device bottom.
  /// </summary>
  Bottom,
  /// <summary>
  /// Edge mapping to device right.
  /// </summary>
  Right
}

/// <summary>
/// Defines the position type of showed UniWebView toolbar.
/// </summary>
public enum UniWebViewToolbarPosition {
  /// <summary>
  /// Top toolbar.
  /// </summary>
  Top,
  /// <summary>
  /// Bottom toolbar.
  /// </summary>
  Bottom
};
