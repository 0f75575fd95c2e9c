/*
 * An object whose properties can take their value from an expression instead of a fixed value;
 * the property grid reads and writes those expressions by property name.
 */
namespace BilesenSeti.Controls.Properties;

/// <summary>Carries expressions for some of its properties.</summary>
public interface IExpressionBindable
{
    /// <summary>The expression bound to <paramref name="propertyName"/>, or null.</summary>
    string? GetExpression(string propertyName);

    /// <summary>Binds <paramref name="expression"/> to the property; null removes the binding.</summary>
    void SetExpression(string propertyName, string? expression);
}
