/*
 * How a window, grid or form describes what it shows: ISurfaceDescriptor gives the whole surface
 * (its kind, fields, columns, counts and notes), IFieldDescriptor one input field of a form.
 */
namespace BilesenSeti.Controls.Surface;

/// <summary>The kind of surface a description stands for.</summary>
public enum SurfaceKind
{
    Form,
    List,
    Report,
    Wizard,
}

/// <summary>Something that can describe the surface it shows.</summary>
public interface ISurfaceDescriptor
{
    SurfaceDescription Describe();
}

/// <summary>An input field that can describe itself.</summary>
public interface IFieldDescriptor
{
    FieldDescription DescribeField();
}
