/*
 * Runs a camera preview for a WPF window on a dedicated thread that the constructor starts. That
 * thread polls every 10 ms; once start sets the enable flag, it picks the first DirectShow video
 * input whose device path matches a configured USB ID. It opens that device and passes frames to
 * the owner window until stop clears the flag. Status changes go to the owner, which must be a
 * MainWindow, as a status text plus a preview overlay with its own visibility and message. The two
 * plain bool flags are shared between the caller's thread and the capture thread, and finalize
 * ends the polling loop.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Threading;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using Service;
using ServiceWpf;
using DirectShowLib;
using Window = System.Windows.Window;


namespace Service
{
    /// <summary>
    /// カメラ制御　カメラのステータス取得
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// States reported to the owner; cameraUndefined is also what is shown after a preview
        /// stops normally.
        /// </summary>
        public enum CameraStatus
        {
            cameraUndefined = 0,    // 初期値
            cameraNotFound,     // カメラなし
            cameraUnavailable,  // カメラ使用不可
            cameraAccessing,    // アクセス中
            cameraStreaming,    // プレビュー中
        }
        private readonly Window mOwner;

        /// <summary>
        /// Set by start, cleared by stop, finalize and the capture thread itself; the capture
        /// thread reads it both to begin a capture and to end the frame loop.
        /// </summary>
        private bool mCaptureEnable;            // カメラステータス：プレビュー有効／無効
        private readonly Thread mCaptureThread;    // カメラステータス：スレッド
        /// <summary>
        /// Once false, the polling loop exits after its current pass and setStatus stops touching
        /// the window.
        /// </summary>
        private bool mAlive;

        public Camera(Window owner)
        {
            // オーナーの設定
            mOwner = owner;

            // 状態
            mAlive = true;

            // スレッド
            mCaptureThread = new Thread(() =>
            {
                // The thread is not marked background, so it keeps running until finalize clears
                // mAlive.
                CaptureThread();
            });

            // スレッド起動
            mCaptureThread.Start();
        }

        /// <summary>
        ///  終了処理
        /// </summary>
        public void finalize()
        {
            // mAlive is cleared first so the cameraUndefined status sent after the frame loop ends
            // is suppressed.
            mAlive = false;
            mCaptureEnable = false;
        }

        /// <summary>
        /// 開始
        /// </summary>
        public void start()
        {
            // 二度押し禁止
            if (mCaptureEnable)
            {
                // Already enabled means a capture is running or about to start, so the accessing
                // status is not sent again.
                return;
            }
            // カメラアクセス中
            setStatus(CameraStatus.cameraAccessing);

            // 開始
            mCaptureEnable = true;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void stop()
        {
            // The frame loop sees this only after its current read and sleep, then releases the
            // device and clears the preview.
            mCaptureEnable = false;
        }

        /// <summary>
        /// Cameraのキャプチャスレッド
        /// </summary>
        private void CaptureThread()
        {
            while (mAlive)
            {
                // The sleep keeps the idle thread from spinning while no capture is requested.
                Thread.Sleep(10);

                if (mCaptureEnable)
                {
                    // Blocks for the whole preview; on failure startCapture clears the flag, so a
                    // missing camera is not retried every 10 ms until start is called again.
                    startCapture();
                }
            }
        }

        /// <summary>
        /// VideoCapture開始
        /// </summary>
        private void startCapture()
        {
            // カメラのIndex検索
            int camID = getCameraID();

            // Clearing the flag before reporting stops the polling loop from retrying immediately.
            if (camID == -1)
            {
                // 見つからない。
                mCaptureEnable = false;
                setStatus(CameraStatus.cameraNotFound);
                return;
            }
            else
            {
                // DirectShow対応カメラをOpenする
                VideoCapture videoCapture = new VideoCapture(camID, VideoCaptureAPIs.DSHOW);

                // Camera解像度の設定
                videoCapture.Set(VideoCaptureProperties.FrameWidth, CommonConstants.CamParams.CAMERA_PREVIEW_WIDTH);
                // These are requested sizes; the driver may choose a different resolution.
                videoCapture.Set(VideoCaptureProperties.FrameHeight, CommonConstants.CamParams.CAMERA_PREVIEW_HEIGHT);

                // Open出来たか？
                if (videoCapture.IsOpened())
                {
                    // プレビュー開始
                    setStatus(CameraStatus.cameraStreaming);

                    // Capture開始／終了
                    setCapture(videoCapture);

                    // 停止
                    setStatus(CameraStatus.cameraUndefined);
                }
                else
                {
                    // Cleared so the failed open is not repeated by the polling loop.
                    mCaptureEnable = false;
                    videoCapture.Dispose();
                    // 使用できない
                    setStatus(CameraStatus.cameraUnavailable);
                    return;
                }
            }
        }

        /// <summary>
        /// カメラのDevice ID取得
        /// </summary>
        /// <returns>DeviceId　見つからない場合は-1</returns>
        private int getCameraID()
        {
            // カメラのIndex検索
            DsDevice[] devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);

            // Devices are the outer loop, so the first matching device in enumeration order wins,
            // whichever model entry it matches; its index is then used as the DSHOW capture index.
            for (int camIndex = 0; camIndex < devices.Length; camIndex++)
            {
                for (int modelIndex = 0; modelIndex < CommonConstants.ModelParams.ModelDeviceIds.Length; modelIndex++)
                {
                    // Vid and Pid are written as four lowercase hex digits and MI as two, so Vid
                    // 0x1A2B, Pid 0xC3, MI 0 gives "usb#vid_1a2b&pid_00c3&mi_00", the case of
                    // DirectShow device paths; Contains is case-sensitive.
                    string patternID = String.Format("usb#vid_{0:x4}&pid_{1:x4}&mi_{2:x2}",
                        CommonConstants.ModelParams.ModelDeviceIds[modelIndex].Vid,
                        CommonConstants.ModelParams.ModelDeviceIds[modelIndex].Pid,
                        CommonConstants.ModelParams.ModelDeviceIds[modelIndex].MI);

                    if (devices[camIndex].DevicePath.Contains(patternID))
                    {
                        return camIndex;
                    }
                }
            }
            // Also returned when no video input devices exist.
            return -1;  // 見つからない
        }

        /// <summary>
        /// カメラキャプチャ　終了時に戻る
        /// </summary>
        /// <param name="videoCapture"></param>
        private void setCapture(VideoCapture videoCapture)
        {
            Mat img = new Mat();

            // Truncated to whole milliseconds: a rate of 30 gives 33 ms.
            int captureInterval = (int)(1000 / CommonConstants.CamParams.CAMERA_PREVIEW_FPS);

            // A do-while reads at least one frame even if stop ran before the loop began; the
            // sleep adds to read time, so the real rate is below the configured one.
            do
            {
                // カメラキャプチャ
                videoCapture.Read(img);

                // Failed or empty reads are skipped; the same Mat instance is passed on every
                // frame and is overwritten by the next Read.
                if (!img.Empty())
                {
                    // プレビュー画像出力
                    setImage(img);
                }

                // キャプチャインターバル
                Thread.Sleep(captureInterval);

                // 有効な間は繰り返す
            } while (mCaptureEnable);

            // 破棄
            img.Dispose();

            // After release, a null image tells the window to clear its preview.
            videoCapture.Release();

            // 表示消去
            setImage(null);
        }

        /// <summary>
        /// カメラの状態をセット
        /// </summary>
        /// <param name="status"></param>
        private void setStatus(CameraStatus status)
        {
            // スレッド終了
            if (!mAlive)
            {
                // After finalize, no status reaches the window.
                return;
            }

            switch (status)
            {
                // Not reached by any defined status value.
                default:
                    break;
                case CameraStatus.cameraUndefined:  // 停止中
                    (mOwner as MainWindow).setCameraStatus(CommonConstants.StatusMessage.CAMERA_UNDEFINED);
                    (mOwner as MainWindow).setCameraPreviewStatus(Visibility.Visible, CommonConstants.StatusMessage.CAMERA_PREVIEW_UNDEFINED);
                    break;

                case CameraStatus.cameraNotFound:   // カメラなし
                    (mOwner as MainWindow).setCameraStatus(CommonConstants.StatusMessage.CAMERA_NOTFOUND);
                    (mOwner as MainWindow).setCameraPreviewStatus(Visibility.Visible, CommonConstants.StatusMessage.CAMERA_PREVIEW_NOTFOUND);
                    break;

                case CameraStatus.cameraUnavailable:    // 使用不可
                    (mOwner as MainWindow).setCameraStatus(CommonConstants.StatusMessage.CAMERA_UNAVAILABLE);
                    (mOwner as MainWindow).setCameraPreviewStatus(Visibility.Visible, CommonConstants.StatusMessage.CAMERA_PREVIEW_UNAVAILABLE);
                    break;

                // While accessing or streaming the overlay is hidden with a blank message; the
                // other states show their message on it.
                case CameraStatus.cameraAccessing:  // カメラアクセス中
                    (mOwner as MainWindow).setCameraStatus(CommonConstants.StatusMessage.CAMERA_ACCESSING);
                    (mOwner as MainWindow).setCameraPreviewStatus(Visibility.Hidden, CommonConstants.StatusMessage.BLANK);
                    break;

                case CameraStatus.cameraStreaming:  // プレビュー中
                    (mOwner as MainWindow).setCameraStatus(CommonConstants.StatusMessage.CAMERA_STREAMING);
                    (mOwner as MainWindow).setCameraPreviewStatus(Visibility.Hidden, CommonConstants.StatusMessage.BLANK);
                    break;
            }
        }

        // カメラプレビュー画像の出力
        private void setImage(Mat img)
        {
            (mOwner as MainWindow).setCameraPreview(img);
        }

    }
}
