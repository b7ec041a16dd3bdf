/*
 * Describes one piece of an upload: UploadID, ChunkIndex and TotalChunks position the piece, and
 * IsSingleChunkUpload marks the one-piece case.
 */
namespace SelteVex.Model
{
    public class FileMetadata
    {
        public bool IsSingleChunkUpload { get; set; }
        /// <summary>
        /// An int, so sizes above int.MaxValue bytes (about 2 GiB) cannot be represented.
        /// </summary>
        public int TotalFileSize { get; set; }
        public string UploadID { get; set; }
        public int ChunkIndex { get; set; }
        public int TotalChunks { get; set; }
    }
}
