using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// new ATA5702() rewrites ATA5702V20_Default.xml in the working folder, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Paths in the temp folder that are deleted with the test.
/// </summary>
sealed class TempFiles : IDisposable
{
    private readonly List<string> _paths = new List<string>();

    public string path(string extension)
    {
        string p = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        _paths.Add(p);
        return p;
    }

    public void Dispose()
    {
        foreach (string p in _paths)
        {
            File.Delete(p);
        }
    }
}
