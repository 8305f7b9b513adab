namespace VisualPlayer
{
    /// <summary>
    /// What CheckAnnotationType asks of an annotation: whether it lies on a video track, or
    /// whether it is an image property.
    /// </summary>
    public enum AnnotationKind
    {
        AV_TRACK,
        PROPERTY
    };
}
