/*
 * Holds the settings read by `NNModule` and `NeuralNetwork`: the device, training loop values, and
 * the on/off flag and sizes for each stage.
 */
using System;

namespace DalraTra.Classes.NeuralNetworks
{
    internal class NeuralNetworkSetup
    {
        public bool GPU = false;

        public double learningRate = 0.001;
        /// <summary>
        /// Column count of the output produced by the last enabled stage.
        /// </summary>
        public long outputFeatures = 1;

        public int epochs = 1000;
        /// <summary>
        /// Rows per mini-batch; the last batch of an epoch holds the remainder.
        /// </summary>
        public int batchSize = 128;

        public bool Dropout = false;
        public double DropoutP = 0.5;

        public bool LSTM = false;
        public Int64 LSTMInputCnt = 10;
        public Int64 LSTMHiddenCnt = 10;
        public Int64 LSTMLayersCnt = 10;
        public bool LSTMBias = true;
        /// <summary>
        /// Decides which input dimension `zeroCellStates` takes as the batch size.
        /// </summary>
        public bool LSTMBatchFirst = false;
        public double LSTMDropout = 0;
        public bool LSTMBidirectional = false;

        public bool GRU = false;
        public Int64 GRUInputCnt = 10;
        public Int64 GRUHiddenCnt = 10;
        public Int64 GRULayersCnt = 10;
        public bool GRUBias = true;
        public bool GRUBatchFirst = false;
        public double GRUDropout = 0;
        public bool GRUBidirectional = false;

        public bool Linear1 = false;
        /// <summary>
        /// Also becomes the output width of whichever enabled stage precedes Linear1.
        /// </summary>
        public long Linear1InputCnt = 10;
        public bool Linear1Bias = true;

        public bool Linear2 = false;
        public long Linear2InputCnt = 10;
        public bool Linear2Bias = true;

        public bool Linear3 = false;
        public long Linear3InputCnt = 10;
        public bool Linear3Bias = true;
    }
}
