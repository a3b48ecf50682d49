using System;

/// <summary>
/// TurtManager's own reporter for lessons that start by themselves (TurtLesson.autoStart): it
/// turns it on with the lesson's index in that lesson's scene and off when the text is done.
/// </summary>
[Serializable]
public class SelfTurtPosReporter : TurtPosReporter
{
}
