/*
 * Holds the program's version name and numeric version code as static fields.
 */
namespace FileSort
{
    public class Version
    {
        public static string versionName = "1.3.3-2024.01.11";
        public static int versionCode = 0;
    }
}
