/*
 * Decides whether a file is a video or an image from the text after its last dot. That text is
 * lower-cased and matched against fixed lists of lower-case extensions written without dots.
 */
namespace FileSort
{
    internal class FileExtNames
    {
        /**
         * 视频扩展名
         */
        private static string[] videoExtNames = new string[] { "mp4", "mov", "mkv", "flv", "avi", "wmv", "mpg", "3gp","rmvb","rm","m4v" };

        /**
         * 取视频格式
         */
        public static string[] getVideoExts()
        {
            // Returns the array field itself, so a caller that changes its elements also changes
            // what isVideoFile accepts.
            return videoExtNames;
        }

        /**
         * 图片扩展名
         */
        private static string[] imageExtNames = new string[] { "jpg", "jpeg", "png", "gif", "heic", "cr2", "dng", "webp", "svg", "ico" };

        /**
         * 取图片格式
         */
        public static string[] getImageExts()
        {
            // Returns the same shared array that isImageFile checks.
            return imageExtNames;
        }

        /**
         * 是否是视频文件
         */
        public static bool isVideoFile(string fileName)
        {
            int extDotIdx = fileName.LastIndexOf(".");
            if (extDotIdx == -1)
            {
                return false;
            }
            // For "Clip.MOV" the extension is "mov", which matches. "archive.tar.mp4" uses only
            // "mp4", and a name ending in a dot gives an empty extension and fails.
            string ext = fileName.Substring(extDotIdx + 1).ToLower();
            foreach (string e in videoExtNames)
            {
                if (e.Equals(ext))
                {
                    return true;
                }
            }
            return false;
        }

        /**
         * 是否是图片文件
         */
        public static bool isImageFile(string fileName)
        {
            int extDotIdx = fileName.LastIndexOf(".");
            if (extDotIdx == -1)
            {
                return false;
            }
            string ext = fileName.Substring(extDotIdx + 1).ToLower();
            foreach (string e in imageExtNames)
            {
                if (e.Equals(ext))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
