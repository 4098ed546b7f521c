// Stand-in for the old Amazon S3 client library (AWSSDK.dll) that the update check calls.
// No S3 server can be had, so each bucket is a folder under a root: the environment variable
// S3_STANDIN_ROOT, by default the folder of the running exe. Each file in it is an object.
using System;
using System.Collections.Generic;
using System.IO;
using Amazon.S3;
using Amazon.S3.Model;

namespace Amazon
{
    public static class AWSClientFactory
    {
        public static AmazonS3 CreateAmazonS3Client(string accessKey, string secretKey)
        {
            return new AmazonS3Client();
        }
    }
}

namespace Amazon.S3
{
    public interface AmazonS3 : IDisposable
    {
        ListObjectsResponse ListObjects(ListObjectsRequest request);
        GetObjectResponse GetObject(GetObjectRequest request);
    }

    public class AmazonS3Exception : Exception
    {
        public AmazonS3Exception(string message) : base(message)
        {
        }
    }

    internal class AmazonS3Client : AmazonS3
    {
        private static string BucketFolder(string bucketName)
        {
            string root = Environment.GetEnvironmentVariable("S3_STANDIN_ROOT") ?? AppDomain.CurrentDomain.BaseDirectory;
            string folder = Path.Combine(root, bucketName);
            if (!Directory.Exists(folder))
                throw new AmazonS3Exception("The specified bucket does not exist: " + bucketName);
            return folder;
        }

        public ListObjectsResponse ListObjects(ListObjectsRequest request)
        {
            // Listed by key, as S3 does.
            string[] files = Directory.GetFiles(BucketFolder(request.BucketName));
            Array.Sort(files, StringComparer.Ordinal);
            ListObjectsResponse response = new ListObjectsResponse();
            foreach (string file in files)
            {
                FileInfo info = new FileInfo(file);
                // A UTC ISO 8601 text, which Convert.ToDateTime turns back into the local time.
                response.S3Objects.Add(new S3Object() { Key = info.Name, LastModified = info.LastWriteTimeUtc.ToString("o"), Size = info.Length });
            }
            return response;
        }

        public GetObjectResponse GetObject(GetObjectRequest request)
        {
            string file = Path.Combine(BucketFolder(request.BucketName), request.Key);
            if (!File.Exists(file))
                throw new AmazonS3Exception("The specified key does not exist: " + request.Key);
            return new GetObjectResponse() { ResponseStream = File.OpenRead(file) };
        }

        public void Dispose()
        {
        }
    }
}

namespace Amazon.S3.Model
{
    public class ListObjectsRequest
    {
        public string BucketName { get; set; }
    }

    public class ListObjectsResponse : IDisposable
    {
        public List<S3Object> S3Objects { get; } = new List<S3Object>();

        public void Dispose()
        {
        }
    }

    public class S3Object
    {
        public string Key { get; set; }
        public string LastModified { get; set; }
        public long Size { get; set; }
    }

    public class GetObjectRequest
    {
        public string BucketName { get; set; }
        public string Key { get; set; }
    }

    public class GetObjectResponse : IDisposable
    {
        public Stream ResponseStream { get; set; }

        public void Dispose()
        {
            ResponseStream.Dispose();
        }
    }
}
