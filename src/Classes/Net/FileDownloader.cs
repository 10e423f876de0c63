/*
 * Downloads a URL to a file in up to three attempts, reporting progress as a whole-number
 * percentage and ending with DownloadCompleted or DownloadFailed. DownloadFileAsync deletes any
 * existing output file, then calls AttemptDownloadAsync repeatedly. The file is not deleted
 * between attempts, so a failed attempt leaves its bytes on disk and the next one asks the server
 * for the rest with a Range header. Each attempt uses a fresh HttpClient with a 30-minute timeout
 * and the caller's extra headers.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.IO;

namespace DalraTra.Classes.Net
{
    public class FileDownloader
    {
        /// <summary>
        /// Counts attempts in total, not retries: three attempts with two waits between them.
        /// </summary>
        private const int MaxRetries = 3;
        private const int DelayBetweenRetries = 2000; // in milliseconds

        /// <summary>
        /// Raised after each buffer is written, but only when the response states its length.
        /// </summary>
        public event EventHandler<FileDownloaderDownloadProgressChangedEventArgs> DownloadProgressChanged;
        public event EventHandler DownloadCompleted;
        /// <summary>
        /// Raised at most once per call: after the third failed attempt, or when an existing output
        /// file cannot be deleted.
        /// </summary>
        public event EventHandler<FileDownloaderDownloadFailedEventArgs> DownloadFailed;

        public async Task DownloadFileAsync(string fileUrl, string outputPath, Dictionary<string, string> customHeaders = null)
        {
            int attempt = 0;
            bool downloadSuccessful = false;

            // Any existing file is deleted first so a resume only ever continues this call's own
            // earlier attempts; if deletion fails, the download fails rather than resume after
            // its bytes.
            if (File.Exists(outputPath))
            {
                try
                {
                    File.Delete(outputPath);
                }
                catch (Exception ex)
                {
                    OnDownloadFailed(new FileDownloaderDownloadFailedEventArgs(ex.Message));
                    return;
                }
            }

            // Any exception from an attempt counts as a failed attempt, including a non-success
            // status or the client timeout.
            while (attempt < MaxRetries && !downloadSuccessful)
            {
                try
                {
                    attempt++;
                    await AttemptDownloadAsync(fileUrl, outputPath, customHeaders);
                    downloadSuccessful = true;
                }
                catch (Exception ex)
                {
                    // Earlier failures are swallowed; only the last exception's message reaches
                    // DownloadFailed.
                    if (attempt < MaxRetries)
                    {
                        await Task.Delay(DelayBetweenRetries);
                    }
                    else
                    {
                        OnDownloadFailed(new FileDownloaderDownloadFailedEventArgs(ex.Message));
                    }
                }
            }

            // False here means DownloadFailed has already been raised inside the loop.
            if (downloadSuccessful)
            {
                OnDownloadCompleted(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Makes one request. It resumes from the current file length when the file is non-empty,
        /// writes the body in 8 KB chunks and reports progress against the size of the whole file.
        /// </summary>
        private async Task AttemptDownloadAsync(string fileUrl, string outputPath, Dictionary<string, string> customHeaders)
        {
            long existingLength = 0;
            if (File.Exists(outputPath))
            {
                FileInfo fileInfo = new FileInfo(outputPath);
                existingLength = fileInfo.Length;
            }

            // Created per attempt, so the Range header set below applies only to this request.
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.Timeout = TimeSpan.FromMinutes(30);

                // Add custom headers if provided
                if (customHeaders != null)
                {
                    foreach (var header in customHeaders)
                    {
                        // TryAddWithoutValidation avoids exceptions for non-standard headers.
                        httpClient.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }

                // If a partial download exists, request the remaining bytes
                if (existingLength > 0)
                {
                    // Asks for bytes from existingLength to the end, e.g. 1000 bytes on disk gives
                    // "bytes=1000-"; a server that ignores Range and returns the whole file again
                    // overwrites the partial data (see below).
                    httpClient.DefaultRequestHeaders.Range = new System.Net.Http.Headers.RangeHeaderValue(existingLength, null);
                }

                using (HttpResponseMessage response = await httpClient.GetAsync(fileUrl, HttpCompletionOption.ResponseHeadersRead))
                {
                    // Any non-2xx status throws here, before the file is opened, so the bytes
                    // already on disk stay for the next attempt.
                    response.EnsureSuccessStatusCode();

                    // Only a partial-content answer continues the bytes on disk; any other
                    // success carries the whole file, which then replaces them.
                    if (response.StatusCode != System.Net.HttpStatusCode.PartialContent)
                    {
                        existingLength = 0;
                    }

                    long? contentLength = response.Content.Headers.ContentLength;
                    // For example, 1000 bytes on disk and a 206 answer with Content-Length 3000
                    // give totalBytes 4000; after the first 1000 new bytes, progress is 2000 /
                    // 4000 = 0.5, reported as 50.
                    long totalBytes = contentLength.HasValue ? contentLength.Value + existingLength : 0;
                    long receivedBytes = existingLength;

                    byte[] buffer = new byte[8192];
                    bool isMoreToRead = true;
                    // Append keeps the earlier bytes for a partial answer, while Create truncates
                    // the file when the whole file is sent again; FileShare.None blocks other
                    // opens while writing.
                    using (FileStream fileStream = new FileStream(outputPath, existingLength > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.None))
                    using (Stream contentStream = await response.Content.ReadAsStreamAsync())
                    {
                        do
                        {
                            int bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length);
                            if (bytesRead == 0)
                            {
                                isMoreToRead = false;
                                continue;
                            }
                            await fileStream.WriteAsync(buffer, 0, bytesRead);
                            receivedBytes += bytesRead;
                            // When the length is unknown totalBytes is 0 and no progress is
                            // reported.
                            if (totalBytes > 0)
                            {
                                RaiseDownloadProgressChanged((double)receivedBytes / totalBytes);
                            }
                        }
                        while (isMoreToRead);
                    }
                }
            }
        }

        protected virtual void RaiseDownloadProgressChanged(double fraction)
        {
            // The cast truncates, so 0.999 is reported as 99, and 100 appears only once every
            // expected byte has arrived.
            int progressPercentage = (int)(fraction * 100);
            DownloadProgressChanged?.Invoke(this, new FileDownloaderDownloadProgressChangedEventArgs(progressPercentage));
        }

        protected virtual void OnDownloadCompleted(EventArgs e)
        {
            DownloadCompleted?.Invoke(this, e);
        }

        protected virtual void OnDownloadFailed(FileDownloaderDownloadFailedEventArgs e)
        {
            DownloadFailed?.Invoke(this, e);
        }
    }

    // Custom event arguments classes
    public class FileDownloaderDownloadProgressChangedEventArgs : EventArgs
    {
        public int ProgressPercentage { get; }

        public FileDownloaderDownloadProgressChangedEventArgs(int progressPercentage)
        {
            ProgressPercentage = progressPercentage;
        }
    }

    public class FileDownloaderDownloadFailedEventArgs : EventArgs
    {
        /// <summary>
        /// Message of the exception that ended the download.
        /// </summary>
        public string Message { get; }

        public FileDownloaderDownloadFailedEventArgs(string message)
        {
            Message = message;
        }
    }
}
