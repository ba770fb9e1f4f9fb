// Stands in for the text-analytics engine's result types that 017's service contract returns.
// The engine can't be had and no code reads a member of them, so they carry none.
using System;

namespace Lexalytics
{
    [Serializable]
    public class SalienceSentiment
    {
    }

    [Serializable]
    public class SalienceDocumentDetails
    {
    }

    [Serializable]
    public class SalienceTheme
    {
    }

    [Serializable]
    public class SalienceDocument
    {
    }
}
