// Stand-in for Sollano.Framework.IO's virtual file system: IVFSService, and DiskVFSService over the real disk.
using System.IO;

namespace Sollano.Framework.IO
{
	public interface IVFSService
	{
		bool FileExists(string path, bool flag);
	}

	/// <summary>Looks files up on the disk (relative paths from the current directory); it has no packages, so flag changes nothing.</summary>
	public class DiskVFSService : IVFSService
	{
		public bool FileExists(string path, bool flag)
		{
			return File.Exists(path);
		}
	}
}
