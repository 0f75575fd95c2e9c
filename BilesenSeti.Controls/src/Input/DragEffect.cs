/*
 * What a drop on a target would do; None refuses the drop.
 */
namespace BilesenSeti.Controls.Input;

/// <summary>The result a drag target announces for the payload under the pointer.</summary>
public enum DragEffect
{
    None,
    Copy,
    Move,
    Link,
}
